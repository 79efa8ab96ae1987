/// <summary>
/// Two integer codes, 200 and 201, which stay clear of the 100 to 102 range used by Job.
/// </summary>
internal class Sex
{
	public const int NAN = 200;

	public const int NV = 201;
}
