/// <summary>
/// Enumerations shared across the game: text keys, languages, rating and sort choices, event
/// subscription points, windows, shop item types, color choices, themed color slots, tutorial
/// phases and spawn shapes.
/// </summary>
public enum WordList
{
	menu_play,
	scoreboard_heading,
	scoreboard_text1,
	scoreboard_highscore,
	scoreboard_tomenu,
	scoreboard_datesort,
	scoreboard_scoresort,
	shop_heading,
	shop_characters,
	shop_colors,
	shop_tomenu,
	gameover_text,
	gameover_menu,
	gameover_replay,
	pause_heading,
	pause_menu,
	pause_resume,
	type_not_selected
}
public enum Languages {
	English,
	Russian
}
public enum RateState {
	Done,
	Later,
	Never
}
public enum SortMode {
	Ascending,
	Descending
}
public enum SortType {
	ByDate,
	ByScore
}
public enum SubscriptionType
{
	None,
	OnMenuEnter,
	OnMenuExit,
	OnFirstCircleSpawn,
	OnTransition,
	OnGameOver,
	OnReturnToMenu,
	OnGameRestart,
	OnMenuWindowOpen,
	OnMenuWindowClose,
	OnScoreboardWindowOpen,
	OnScoreboardWindowClose,
	OnShopWindowOpen,
	OnShopWindowClose,
	OnMoneyAdd,
	OnPause,
	OnResume,
	OnSettingsOpen,
	OnSettingsClose,
	OnLanguageListOpen,
	OnLanguageListClose,
	OnItemInfoOpen,
	OnItemInfoClose,
	OnOpenBuyConfirmWindow,
	OnCloseBuyConfirmWindow,
	OnGPlayRateWindowOpen,
	OnGPlayRateWindowClose,
	OnFacebookLikeWindowOpen,
	OnFacebookLikeWindowClose
}
public enum Windows {
	Menu,
	Pause,
	Game,
	Settings,
	Scoreboard,
	Shop
}
public enum Subwindows {
	None,
	LanguageList
}
public enum ItemType
{
	/// <summary>
	/// Order matters because ShopSystem.SelectTab casts its int argument, so 0 is Character and 1
	/// is Color.
	/// </summary>
	Character,
	Color
}
/// <summary>
/// Member names must match the shop item name parts exactly, since the shop converts them with
/// Enum.Parse; Blue is the shop's fallback when none match.
/// </summary>
public enum ColorVariations
{
	Blue,
	Green,
	Yellow,
	Orange,
	LightGreen,
	Purple,
	Red,
	Black,
	Random,
	None
}
public enum ColorType
{
	// Center image
	LogoTextColor, // text color
	IconsButtonsColor, //its rounges and icons
	PlayButtonTextColor, // text of play button

	// Quad
	BackgroundColor, //backgroun color

	// circle green
	ActiveCircleBackgroundColor,
	ActiveCircleBackgroundBorder,
	ActiveCircleActiveArea,

	// circle red
	DisabledCircleBackgroundColor,
	DisabledCircleBackgroundBorder,
	DisabledCircleActiveArea,

	//Character line
	ActiveCircleCharacterCenterColor,
	ActiveCircleCharacterLineColor,
	ActiveCircleCharacterActive,

	//connection line
	CircleConnectionLineColor
}
public enum GameTutorialPhases
{
	StartScreen,
	Interaction2,
	RedAreaWindow
}
public enum SpawnObjectType{
	SingleCircle,
	ThreeTurnCircles
}
