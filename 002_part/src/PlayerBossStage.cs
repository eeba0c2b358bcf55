/// <summary>
/// A stage record for boss stages that adds nothing to PlayerBaseStage.
/// </summary>
public class PlayerBossStage : PlayerBaseStage
{

    public PlayerBossStage()
    {

    }

}
