/// <summary>
/// 关卡更新配置
/// </summary>
public class StageConfig {
    // 星级分数
    public int[] StarConditionScores = new int[]{ 0, 50000, 100000 };
    // 时间限制
    public float TimeLimit = 60f;
    // 目标分数
    public int ScoreDist = 3000;
}
