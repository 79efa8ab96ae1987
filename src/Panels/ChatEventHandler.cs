using UnityEngine;

// 聊天文字（ChatText）的宿主：提供表情图集，处理文字中的链接（Chat、ChatMessage 实现）
public interface ChatEventHandler
{
	void HadleLink(string link, ChatText sender);
	UIAtlas GetFaceAtlas();
}
