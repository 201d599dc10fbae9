/// <summary>
/// One id per clip of AudioManager.init, in the same order: the value indexes its audio list.
/// </summary>
public enum AudioIds
{
	introMusic,
	introSting,
	engineStart,
	engineLoop,
	engineTrouble,
	engineRev,
	planeCrash,
	gasp1,
	gasp2,
	gasp3,
	laugh,
	wow,
	oh,
	goOn,
	tinkle,
	tinkleLoop,
	death1,
	death2,
	blast,
	groan,
	grumble1,
	grumble2,
	helloLaugh1,
	helloLaugh2,
	helloLaugh3,
	mumble1,
	mumble2,
	namesBean,
	teddy
}
