using UnityEngine;
using System.Collections;

public class TrumpetChatText : ChatText {

	protected override IEnumerator decodeEmo()
	{
		// Yielding delays decoding by one frame when run as a Unity coroutine.
		yield return 0;
		isDecoded = true;
	    // emotion locate in here
		RealDecodeEmo();
	}
}
