/*
 * Sets the depth of skill effect objects. A static table maps skill types to target z values.
 * ChangePosition sets a transform's local z so the effect ends up at that depth once its parent's
 * z is accounted for. Skill 412 and unlisted skills instead get a fixed local z of -0.15.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillPositionController{
	/// <summary>
	/// Filled once by the static constructor: keys are skill types and values are target z depths.
	/// </summary>
	static Dictionary<int, float> skillLayerDic;
	static SkillPositionController(){
		Dictionary<int, float> dic = new Dictionary<int, float> ();
		dic.Add (103, -150.01f);
		dic.Add (104, -150.02f);
		dic.Add (105, -150.03f);
		dic.Add (106, -150.04f);
		dic.Add (107, -150.05f);

		dic.Add (401, -151.01f);
		dic.Add (402, -151.02f);
		dic.Add (405, -151.03f);
		dic.Add (406, -151.04f);
		dic.Add (408, -151.05f);
        dic.Add(409, -0.151f);//隐魅剑法
        dic.Add(410, -151.07f);//噬魂斩
		dic.Add (411, -151.08f);

        dic.Add(414, -0.21f);//风雷旋

		dic.Add (501, -152.01f);
		dic.Add (502, -152.02f);
		dic.Add (503, -152.03f);
		dic.Add (504, -152.04f);
		dic.Add (505, -152.05f);
		dic.Add (506, +0.151f);//魔法盾与血气逆转不冲突
		dic.Add (507, +0.152f);
        dic.Add(508, -0.22f);//神圣炎阳
        dic.Add(509, -0.23f);//烈火

		dic.Add (512, -153.1f);//奇门战法
		dic.Add (514, -153.11f);//活血化瘀
		skillLayerDic = dic;
	}

	public static void ChangePosition(int skillType, Transform transform)
	{
		if (skillType == 412) {// 生血幻影,避免重复偏移
			Vector3 pos = transform.localPosition;
			pos.z = -0.15f;
			transform.localPosition = pos;
			return;
		}

		// Unlisted skills get the same fixed local z that 412 gets above.
		if (!skillLayerDic.ContainsKey(skillType)) {
			Vector3 pos = transform.localPosition;
            pos.z = -0.15f;
			transform.localPosition = pos;
			return;
		}
		// The lookup requires transform.parent to be non-null.
		float baseZ = skillLayerDic[skillType];
		// Subtracting the parent's z makes parent z plus local z equal baseZ. For example, baseZ
		// -150.01 with a parent at z -100 gives a local z of -50.01.
		float parentZ = transform.parent.localPosition.z;
		float realOffset = baseZ - parentZ;

		Vector3 targetPos = transform.localPosition;
		targetPos.z = realOffset;
		transform.localPosition = targetPos;
	}
}
