/// <summary>
/// Job identifiers and name keys. The numeric codes are 100 to 102, and the *_INDEX constants reuse
/// those same three values in a different order, so ZHANSHI_INDEX equals FAQI and FASHI_INDEX
/// equals DAOSHI. Each string key has a disabled form that appends "_1" to the base name. The keys
/// come in three sets: one prefixed "nan", one prefixed "nv", and one with the bare job name.
/// </summary>
internal class Job
{
	// SkillUtil 按职业判断技能号段：1xx、4xx、5xx（与 DisplayMap 按 mJob 预载的技能特效一致）
	public const int FAQI = 100;

	public const int DAOSHI = 101;

	public const int MOQI = 102;

	public const int ZHANSHI_INDEX = 100;

	public const int FASHI_INDEX = 101;

	public const int DAOSHI_INDEX = 102;

	public const string NAN_FASHI = "nanfashi";

	public const string NAN_FASHI_DISABLE = "nanfashi_1";

	public const string NAN_ZHANSHI = "nanzhanshi";

	public const string NAN_ZHANSHI_DISABLE = "nanzhanshi_1";

	public const string NAN_DAOSHI = "nandaoshi";

	public const string NAN_DAOSHI_DISABLE = "nandaoshi_1";

	public const string Nv_FASHI = "nvfashi";

	public const string Nv_FASHI_DISABLE = "nvfashi_1";

	public const string Nv_ZHANSHI = "nvzhanshi";

	public const string Nv_ZHANSHI_DISABLE = "nvzhanshi_1";

	public const string Nv_DAOSHI = "nvdaoshi";

	public const string Nv_DAOSHI_DISABLE = "nvdaoshi_1";

	public const string JOB_FASHI = "fashi";

	public const string JOB_FASHI_DISABLE = "fashi_1";

	public const string JOB_DAOSHI = "daoshi";

	public const string JOB_DAOSHI_DISABLE = "daoshi_1";

	public const string JOB_ZHANSHI = "zhanshi";

	public const string JOB_ZHANSHI_DISABLE = "zhanshi_1";
}
