/// <summary>
/// State names accepted by SceneSound.PlaySound, one per clip field.
/// </summary>
public class SCENEAUDIOSTATE
{
	public const string FEIXIE = "feixie";

	public const string RENWU = "renwu";
}
