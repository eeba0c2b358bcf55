/// <summary>
/// Keys of the stage-end log.
/// </summary>
public enum LogStageEnum
{
	UFONUM,
	PROTECTBALLNUM,
	ICEBALLNUM,
	DIZZINESSBALLNUM,
	BALLNUM,
	USETIME
}
