/*
 * Static game limits shared with other code; unlimitCdTime keeps its default of zero.
 */
using UnityEngine;

public class Constants {
	public static readonly int unlimitCdTime;
	public static readonly int chapterStageNum=16;
	public static readonly int maxLiveAmount = 30;
	public static readonly int liveCdTime = 300;
	public static readonly int maxChapterId = 6;
}
