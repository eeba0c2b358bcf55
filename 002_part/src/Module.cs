/// <summary>
/// The modules of the main scene that MainSceneScript opens.
/// </summary>
public enum Module
{
	MainModule,
	LevelChooseModule,
	PreparedModule,
	CannonModule
}
