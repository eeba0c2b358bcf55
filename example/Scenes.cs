/*
 * Turns the text table below into objects that the engine loads by name. The static constructor
 * reads the table once into line lists for each scene and prefab, expanding "{a-b}" ranges as it
 * goes, and indexes script types by simple name. Install then hooks scene and prefab loading, so
 * each request builds new objects from those lines. Build works in two passes over a section: it
 * first makes every path and adds its scripts, then sets field values, so a value may point at
 * objects and components made by later lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

// The scenes and prefabs the game loads: for each, the objects its scripts look up and the values they read.
// A line is "/full/path Script ... field=value ..."; values: numbers, strings, bools, enums,
// "@/path" (that object of the same section, or its component of the field's type), "@prefab:Path",
// "[n]" (n blank elements), "a,b,c" (array or list, or a Vector3/Vector4); pseudo-fields tag= and active=.
// A button's event list: "@/path:Method" (that object's script method), several joined by ",".
// "{a-b}" in a line's path repeats the line for a..b; in a value it lists the items for a..b.
// "scene A B = C": scenes A and B share one layout, begun with scene C's lines; a line for a path already made sets values.
public static class Scenes
{
	/// <summary>
	/// Each object line belongs to the nearest "scene" or "prefab" header above it, so no object
	/// line may come before the first header; blank lines are skipped and every line is trimmed. A
	/// "scene A = B" header must come after B's own section, because B's lines are copied when the
	/// header is read. Scene names match in any case, prefab paths only exactly. Within one section
	/// a path is one object, so a later line for it adds scripts or sets values again, and the
	/// later value wins.
	/// </summary>
	public const string Table = @"
scene LogoScene
/Logo LogoScene logo=@/UIRoot/Logo
/UIRoot/Logo UISprite

scene LoginScene
/LoginScene LoginScene
/LevelMgr LevelMgr

scene loading
/Loading Loading

scene mainScene
/MainScene MainSceneScript preparePanel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel roleShop=@/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop
/ForegroundCamera Camera tag=MainCamera
/BackgroundCamera Camera
/PlatformPay PlatformPay
/PlatformPay/BonusDialog BonusDialog active=false
/PlatformPay/BonusDialog/Lightings/Lighting{1-2} UISprite
/PlatformPay/BonusDialog/ItemSprite UISprite BonusItem Animator atlas=@/PlatformPay/BonusDialog/ItemSprite bonusDialog=@/PlatformPay/BonusDialog itemSprite=@/PlatformPay/BonusDialog/ItemSprite amountLabel=@/PlatformPay/BonusDialog/ItemSprite/Amount animator=@/PlatformPay/BonusDialog/ItemSprite events=0.2:NotifyLightings,2:Stop
/PlatformPay/BonusDialog/ItemSprite/Amount UILabel
/PlatformPay/BonusDialog/VFX_jiangli_xing ParticleSystem
/UIRoot UIManager
/UIRoot/Camera/UIPanel
/UIRoot/Camera/Panel/TopAnchor/Live LiveInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Live
/UIRoot/Camera/Panel/TopAnchor/Gold GoldInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Gold
/UIRoot/Camera/Panel/TopAnchor/Diamond DiamondInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Diamond
/UIRoot/Camera/Panel/TopAnchor/BossTopPosition
/UIRoot/Camera/Panel/TLAnchor/AllStars ChapterStar UILabel label=@/UIRoot/Camera/Panel/TLAnchor/AllStars
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid UIGrid
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid UIGrid
/UIRoot/Camera/Panel/BLAnchor/Setting/SettingPanel active=false
/UIRoot/Camera/Panel/CenterAnchor/Setting/SettingHelp active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop GoldShop active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog BuyGiftDialog active=false giftGoodsIds=20,4,57 giftName=@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog/Name
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog/Name UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog/BuyButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog:Buy
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog/Close UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog:Close
/UIRoot/Camera Camera orthographicSize=480
/UIRoot/Camera/Panel LocalButtonMgr MainScenesBtnsMgr roleBundleButton=@/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/RoleBundleButton valueBundleButton=@/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/ValueBundleButton newBeeGiftButton=@/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/NewBeeGiftButton firstPayButton=@/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/FirstPayButton
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/RoleBundleButton RoleBundleBtn
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/ValueBundleButton UIButton onClick=@/UIRoot/Camera/Panel:OpenOverFlowGiftDialog
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/NewBeeGiftButton
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/FirstPayButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle:Open
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite UISprite
/UIRoot/Camera/Panel/BRAnchor/RoleShopButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop:Open
/UIRoot/Camera/Panel/BRAnchor/RoleShopButton/Background UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop RoleShop ScreenRaycaster
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection RoleObjCollection BoxCollider size=560,740,1
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj1 RoleObj localPosition=0,247,0
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj2 RoleObj
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj3 RoleObj localPosition=0,-247,0
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/CannonSprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/NameLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Lock
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Skill/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Skill/Sprite UISprite
""/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Progress Bar"" UIProgressBar
""/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Progress Bar/Label"" UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Background/ChoiceFrame
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Button/PriceLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Button/GoldSprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjCollection/RoleObj{1-3}/Button/CashSprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjMgr UIScrollView UIPanel clipRange=0,0,560,740
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/RoleObjMgr/Grid UIGrid UICenterOnChild sorted=true cellWidth=560
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/Keys/LeftButton UIButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/Keys/RightButton UIButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/RoleShop:Close
/UIRoot/Camera/Panel/TopAnchor/Diamond/AddButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop:Open
/UIRoot/Camera/Panel/TopAnchor/Gold/AddButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop:OpenGold
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents UIScrollView UIPanel clipRange=0,0,620,700
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid UIGrid UICenterOnChild cellWidth=620
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3} GoldShopItem
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Name UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/PriceLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Button UIButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/DiamondSprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/NumberLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/SpriteY/GiveLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/GoldSprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/NumberLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/GiveLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3} GoldShopItem
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Name UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/PriceLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Button UIButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/DiamondSprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/NumberLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/SpriteY/GiveLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/GoldSprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/NumberLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/GiveLabel UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/TitleSpr UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/DiamondButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop:ChoiceDiamond
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/DiamondButton/Label UILabel text=钻石
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/GoldButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop:ChoiceGold
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/GoldButton/Label UILabel text=金币
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/DiamondChoice
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Tabs/GoldChoice
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Background/Button/DiamondNum UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Background/Button/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/Background/Button/Sprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop:Close
/UIRoot/Camera/Panel/TopAnchor/Live/AddButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog:PlayForward,@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog/TimeLabel:Refresh,@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog:Refresh
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog TweenPosition BuyLiveDialog enabled=false duration=0.3 from=0,1000,0 to=0,0,0 localPosition=0,1000,0 liveLabel=@/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog/Live
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog/Live UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog/TimeLabel UILabel BuyLiveTimeLabel
/UIRoot/Camera/Panel/BLAnchor/BagButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Bag:OpenBag
/UIRoot/Camera/Panel/CenterAnchor/Bag BagMgr propPre=@/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop grid=@/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid
/UIRoot/Camera/Panel/CenterAnchor/Bag/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop Prop itemSprite=@/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop/Sprite amountLabel=@/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop/Amount
/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop/Sprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/Grid/Prop/Amount UILabel
/UIRoot/Camera/Panel/CenterAnchor/Bag/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Bag:CloseBag
/UIRoot/Atlas UIAtlas
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle FirstPayBundle itemSprite1=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item1 itemSprite2=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item2 itemSprite3=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item3 itemSprite4=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item4 itemLabel1=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item1/Label itemLabel2=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item2/Label itemLabel3=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item3/Label itemLabel4=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item4/Label newPriceLabel=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Price
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Background UISprite
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item{1-4} UISprite atlas=@/UIRoot/Atlas
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Item{1-4}/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/Price UILabel
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Body/BuyButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle:Buy
/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle/Close UIButton active=false onClick=@/UIRoot/Camera/Panel/CenterAnchor/FirstPayBundle:Close
/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog LuckyGiftDialog itemSprite1=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body/Item1 itemSprite2=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body/Item2 itemSprite3=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body/Item3
/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body/Item{1-3} UISprite
/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Body/BuyButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog:Buy
/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog/Close UIButton active=false onClick=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog:Close
/UIRoot/Camera/Panel/TRAnchor/LuckyGiftButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/LuckyGiftDialog:Open
/UIRoot/Camera/Panel/CenterAnchor/MoneyShop MoneyShop
/UIRoot/Camera/Panel/CenterAnchor/MoneyShop/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/MoneyShop/Body/BuyButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/MoneyShop:Buy
/UIRoot/Camera/Panel/CenterAnchor/MoneyShop/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/MoneyShop:Close
/UIRoot/Camera/Panel/CenterAnchor/Shop ShopManager giftConfirmDialog=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog tapRecognizer=@/UIRoot/Camera/Panel/CenterAnchor/Shop/TapRecognizer
/UIRoot/Camera/Panel/CenterAnchor/Shop/TapRecognizer
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog GiftConfirmDialog active=false itemSprite1=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item1 itemSprite2=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item2 itemSprite3=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item3 itemLabel1=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item1/Label itemLabel2=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item2/Label itemLabel3=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item3/Label item3=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item3 newPriceLabel=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Price buttonCollider=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/BuyButton giftName=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Name closeBtn=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/CloseButton buyBtn=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/BuyButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item{1-3} UISprite atlas=@/UIRoot/Atlas
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Item{1-3}/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Price UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/Name UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog:Close
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/CloseButton/Background UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog/BuyButton BoxCollider UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/GiftConfirmDialog:Buy
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid/GoldListButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr:Open
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr GoldItemMgr UIPanel active=false goldItemPar=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem grid=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid panel=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr bonus=@/PlatformPay/BonusDialog
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid UIGrid
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem GoldItem goldSprite=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Sprite goodNumberLabel=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Number priceLabel=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Price
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Sprite UISprite
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Number UILabel
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Price UILabel
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem/Button UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/Grid/GoldItem:BuyGold
/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/GoldItemMgr:Close
/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog MoreStarDialog UILabel starLabel=@/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog active=false
/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog:Close
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel BossTalkPanel active=false
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Boss
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Button
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossMovePath BossMovePath iTweenPath pathName=BossMovePath nodes=[3]
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossMovePath/BossSprite
/UIRoot/Camera/Panel DynamicButtonMgr starsRedPoint=@/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/StarGiftButton/RedPoint turntableRedPoint=@/UIRoot/Camera/Panel/TRAnchor/ButtonGrid/TurntableButton/RedPoint taskRedPoint=@/UIRoot/Camera/Panel/TLAnchor/WeekTasks/RedPoint
/UIRoot/Camera/Panel/TLAnchor/WeekTasks UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks:Open
/UIRoot/Camera/Panel/TLAnchor/WeekTasks/RedPoint
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/StarGiftButton UIButton onClick=@/UIRoot/Camera/Panel:OpenStarRewardDialog
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid/StarGiftButton/RedPoint
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid/DailyLoginButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin:Open
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid/TurntableButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Turntable:Open
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid/TurntableButton/RedPoint
/UIRoot/Camera/Panel/BLAnchor/ComplaintButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Complaint:Open
/UIRoot/Camera/Panel/CenterAnchor/WarnDialog WarnDialog body=@/UIRoot/Camera/Panel/CenterAnchor/WarnDialog/Body messageLabel=@/UIRoot/Camera/Panel/CenterAnchor/WarnDialog/Body/Label
/UIRoot/Camera/Panel/CenterAnchor/WarnDialog/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/WarnDialog/Body/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin DailyLoginMgr dailyLogin=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7}
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/ReceiveButton/Button UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin:Receive
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/ReceiveButton/Button/Background UISprite
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin:Close
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7} DailyItem UISprite daySprite=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7} receiveSprite=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7}/Received offSprite=@/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7}/Off itemSprite=[2] paopaoSprite=[2] amountLabel=[2]
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7}/Received UISprite
/UIRoot/Camera/Panel/CenterAnchor/DailyLogin/Body/Day{1-7}/Off UISprite
/UIRoot/Camera/Panel/CenterAnchor/Turntable TurntableMgr pointer=@/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/Pointer clickButton=@/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/GoSprite closeButton=@/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/Close labelSprite=@/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/GoSprite/Label
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/BG/RedPoints
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/BG/WhitePoints
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/Pointer
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/GoSprite Animator UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Turntable:Click
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/body/GoSprite/Label UISprite
/UIRoot/Camera/Panel/CenterAnchor/Turntable/Body/Close UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Turntable:Close
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks WeekTasksMgr bonusPre=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task grid=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid UIGrid
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task WeekTasksBonus UISprite weekTasksMgr=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks bgSprite=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task titleSprite=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Title dayLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Title/Day tipLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Tip contentBody=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content descriptionLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Description bonusLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus bonusBgSprite=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Background bonusSprite1=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item1 amountLabel1=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item1/Amount bonusSprite2=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item2 amountLabel2=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item2/Amount checkMarkSprite=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/CheckMark getButton=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button buttonSprite=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button buttonLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button/Label againContent=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button/Again timeLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Time nextDayTimeLabel=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/NextDayTime
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Title UISprite
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Title/Day UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Tip UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Description UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Background UISprite
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item{1-2} UISprite
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Bonus/Item{1-2}/Amount UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/CheckMark UISprite active=false
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button UIButton UISprite onClick=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task:ClickButton
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Button/Again active=false
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/Time UILabel active=false
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/Grid/Task/Content/NextDayTime UILabel active=false
/UIRoot/Camera/Panel/CenterAnchor/WeekTasks/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/WeekTasks:Close
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog StarsBonusMgr titleSprite=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Title titleLabel=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Title/Label surplusLabel=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Surplus tipLabel=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Tip bonusPre=@prefab:Prefabs/StarBonus grid=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Grid getButton=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/GetButton buttonSprite=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/GetButton buttonMoveSprite=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/GetButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Title UISprite
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Title/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Surplus UILabel
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Tip UILabel active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/Grid UIGrid
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/GetButton UIButton UISprite onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog:GetButton
/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Shop/StarGiftDialog:Close
/UIRoot/Camera/Panel/CenterAnchor/Complaint ComplaintPanel dialog=@/UIRoot/Camera/Panel/CenterAnchor/Dialog
/UIRoot/Camera/Panel/CenterAnchor/Complaint/Body/SendButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Complaint:Send
/UIRoot/Camera/Panel/CenterAnchor/Complaint/Body active=false
/UIRoot/Camera/Panel/CenterAnchor/Complaint/Body/CloseButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Complaint:Close
/UIRoot/Camera/Panel/CenterAnchor/Dialog Dialog label=@/UIRoot/Camera/Panel/CenterAnchor/Dialog/Label OkButton=@/UIRoot/Camera/Panel/CenterAnchor/Dialog/OkButton CancelButton=@/UIRoot/Camera/Panel/CenterAnchor/Dialog/CancelButton buttonPosition=@/UIRoot/Camera/Panel/CenterAnchor/Dialog/OkAlone active=false
/UIRoot/Camera/Panel/CenterAnchor/Dialog/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/Dialog/OkButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Dialog:OK
/UIRoot/Camera/Panel/CenterAnchor/Dialog/CancelButton UIButton onClick=@/UIRoot/Camera/Panel/CenterAnchor/Dialog:Cancel
/UIRoot/Camera/Panel/CenterAnchor/Dialog/OkAlone
/UIRoot/Camera/LevelChooseMoudule/PreparePanel PreparePanel localPosition=0,1000,0 levelLabel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Level map=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Map background=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Background shieldButton=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/ShieldButton task1=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task1 task2=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task2 task3=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task3
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Level UILabel
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Map UISprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Background UISprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/ShieldButton ShieldButton
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task{1-3} UILabel
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/TaskBottom UIWidget
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/StartButton UIButton onClick=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel:Play
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/CloseButton UIButton onClick=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel:Close
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills UIGrid SkillInfoMgr skillInfoPre=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo grid=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo SkillInfos skillSprite=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Sprite nameLabel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Name infoLabel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Info
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Sprite UISprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Name UILabel
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Skills/SkillInfo/Info UILabel
/UIRoot/LevelChooseMap/BG/BGs/BackGround{1-13} tk2dSprite
/UIRoot/LevelChooseMap/LevelChooseController LevelChooseController bgTransform=@/UIRoot/LevelChooseMap/BG headSprite=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite guangquanPar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/GuangQuan passPar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/Pass buttons=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96} chapters=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Gate chaptersBoxCollider=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6} smallStar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/SmallStar midStar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/MidStar bigStar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/BigStar
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/GuangQuan ParticleSystem
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/Pass ParticleSystem
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/SmallStar active=false
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/MidStar active=false
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/BigStar active=false
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6} BoxCollider tag=Chapters
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Gate tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter1/Gate/AnimatedSprite tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Boss
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/VFX_xingMen
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96} LevelButton tag=LevelButtons myAnim=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/AnimatedSprite textMesh=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Label
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/AnimatedSprite tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Label tk2dTextMesh
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/StateAnim tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/TypeAnim tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Gold/Label tk2dTextMesh

scene MENU
/MENU MenuUI
/MENU/HouseButton HouseButton

scene LevelChooseScene
/LevelChooseScene LevelChooseScene

scene ChapterChooseScene
/ChapterChooseScene ChapterChoose

scene CannonListSence

scene TestScene

scene 1 2 3 5 6 7 9 10 11 13 14 15 16
""/Main Camera"" Camera BackgroundHeightAdaption tag=MainCamera orthographicSize=480
/LevelConfig LevelConfig MIssions=[0] BallSpeedConfig=0.3 FirstMinRushBalls=8 FirstMaxRushBalls=8 StarConditionScores=0,10000,15000
/UIRoot/Camera Camera tag=UICamera orthographicSize=480
/UIRoot/InGameUI InGameUI pauseTween=@/UIRoot/InGameUI/PauseMenu myScoreText=@/UIRoot/InGameUI/Score myWaveText=@/UIRoot/InGameUI/Wave timeText=@/UIRoot/InGameUI/Time timeProgressBar=@/UIRoot/InGameUI/Time goldText=@/UIRoot/InGameUI/Diamond missionShowers=@/UIRoot/InGameUI/Mission{1-2} overFriendObj=@/UIRoot/InGameUI/Friend pauseBtnObj=@/UIRoot/InGameUI/PauseButton sb=@/UIRoot/InGameUI/Shield niceTween=@/UIRoot/InGameUI/Nice skillShower=@/UIRoot/InGameUI/SkillShower paySkillHand=@/UIRoot/InGameUI/SkillShower/Hand skillButton=@/UIRoot/InGameUI/Skill{1-3} cannonSkillSprite=@/UIRoot/InGameUI/SkillShower load=@/UIRoot/InGameUI/Load lostPanel=@/UIRoot/InGameUI/LostPanel reLifePanel=@/UIRoot/InGameUI/ReLifePanel levelUpPanel=@/UIRoot/InGameUI/LevelUpPanel tutorialPanel=@/UIRoot/InGameUI/TutorialPanel overFriendPanel=@/UIRoot/InGameUI/OverFriendPanel ballShower=@/UIRoot/InGameUI/BallShower talkingPanel=@/UIRoot/InGameUI/TalkingPanel
/UIRoot/InGameUI/Score UILabel
/UIRoot/InGameUI/Wave UILabel
/UIRoot/InGameUI/Time UILabel UISlider
/UIRoot/InGameUI/Diamond UILabel
/UIRoot/InGameUI/Mission{1-2} MissionShower mySpr=@/UIRoot/InGameUI/Mission{1-2} myText=@/UIRoot/InGameUI/Mission{1-2}
/UIRoot/InGameUI/ProgStars ProgStarShower stars=[3] pars=[3] mySlider=@/UIRoot/InGameUI/ProgStars
/UIRoot/InGameUI/PauseButton UIButton onClick=@/UIRoot/InGameUI:OnPauseButton
/UIRoot/InGameUI/PauseMenu TweenPosition
/UIRoot/InGameUI/PauseMenu/Continue UIButton onClick=@/UIRoot/InGameUI:OnContinue
/UIRoot/InGameUI/PauseMenu/Menu UIButton onClick=@/UIRoot/InGameUI:OnMenuButtonInGame
/UIRoot/InGameUI/PauseMenu/Restart UIButton onClick=@/UIRoot/InGameUI:OnRestartButtonInGame
/UIRoot/InGameUI/Shield ShieldButton
/UIRoot/InGameUI/Nice TweenPosition
/UIRoot/InGameUI/Friend
/UIRoot/InGameUI/SkillShower SkillShower UIButton onClick=@/UIRoot/InGameUI:OnSkillButton stars=[3] progSpr=@/UIRoot/InGameUI/SkillShower progAlpha=@/UIRoot/InGameUI/SkillShower skillSpr=@/UIRoot/InGameUI/SkillShower lightObj=@/UIRoot/InGameUI/SkillShower/Light hand=@/UIRoot/InGameUI/SkillShower/Hand
/UIRoot/InGameUI/Skill{1-3} InGameSkill SkillCd UIButton onClick=@/UIRoot/InGameUI/Skill{1-3}:UseSkill buttonObj=@/UIRoot/InGameUI/Skill{1-3} BgSprite=@/UIRoot/InGameUI/Skill{1-3} numberLabel=@/UIRoot/InGameUI/Skill{1-3}/Number priceLabel=@/UIRoot/InGameUI/Skill{1-3}/Price priceObj=@/UIRoot/InGameUI/Skill{1-3}/Price tweenScale1=@/UIRoot/InGameUI/Skill{1-3} tweenScale2=@/UIRoot/InGameUI/Skill{1-3}/Price skillCd=@/UIRoot/InGameUI/Skill{1-3} sprite=@/UIRoot/InGameUI/Skill{1-3}/Cd
/UIRoot/InGameUI/Skill{1-3}/Number UILabel
/UIRoot/InGameUI/Skill{1-3}/Price UILabel
/UIRoot/InGameUI/Skill{1-3}/Cd UISprite
/UIRoot/InGameUI/Load Load active=false rollSprite=@/UIRoot/InGameUI/Load maskCollider=@/UIRoot/InGameUI/Load
/UIRoot/InGameUI/SkillShower/Light
/UIRoot/InGameUI/SkillShower/Hand
/UIRoot/InGameUI/SpecialReminder SpecialReminder girl=@/UIRoot/InGameUI/SpecialReminder/Girl bank=@/UIRoot/InGameUI/SpecialReminder/Bank text=@/UIRoot/InGameUI/SpecialReminder/Text timeText=@/UIRoot/InGameUI/SpecialReminder/Time bossBank=@/UIRoot/InGameUI/SpecialReminder/Boss mSprs=[3] textSpr=@/UIRoot/InGameUI/SpecialReminder/Title psReminder=@/UIRoot/InGameUI/SpecialReminder/Prepare
/UIRoot/InGameUI/SpecialReminder/Girl UISprite
/UIRoot/InGameUI/SpecialReminder/Bank UISprite
/UIRoot/InGameUI/SpecialReminder/Text UILabel
/UIRoot/InGameUI/SpecialReminder/Time
/UIRoot/InGameUI/SpecialReminder/Boss
/UIRoot/InGameUI/SpecialReminder/Title UISprite
/UIRoot/InGameUI/SpecialReminder/Prepare PrepareSkillReminder timeSpr=@/UIRoot/InGameUI/SpecialReminder/Prepare/Time scoreSpr=@/UIRoot/InGameUI/SpecialReminder/Prepare/Score
/UIRoot/InGameUI/SpecialReminder/Prepare/Time UISprite
/UIRoot/InGameUI/SpecialReminder/Prepare/Score UISprite
/UIRoot/InGameUI/GameOverReminder GameOverReminder obj=@/UIRoot/InGameUI/GameOverReminder/Obj leftPos=@/UIRoot/InGameUI/GameOverReminder/Left rightPos=@/UIRoot/InGameUI/GameOverReminder/Right upPos=@/UIRoot/InGameUI/GameOverReminder/Up winLoseSpr=@/UIRoot/InGameUI/GameOverReminder/WinLose timeBonusSpr=@/UIRoot/InGameUI/GameOverReminder/TimeBonus
/UIRoot/InGameUI/GameOverReminder/Obj
/UIRoot/InGameUI/GameOverReminder/Left localPosition=-640,0,0
/UIRoot/InGameUI/GameOverReminder/Right localPosition=640,0,0
/UIRoot/InGameUI/GameOverReminder/Up localPosition=0,960,0
/UIRoot/InGameUI/GameOverReminder/WinLose UISprite
/UIRoot/InGameUI/GameOverReminder/TimeBonus UISprite
/UIRoot/InGameUI/RingRunRemindPanel RingRunRemindPanel pingJiaSprs=@/UIRoot/InGameUI/RingRunRemindPanel/bank/Grade{1-5}
/UIRoot/InGameUI/RingRunRemindPanel/bank/Grade{1-5} UISprite
/UIRoot/InGameUI/RingRunRemindPanel/bank TweenPosition
/UIRoot/InGameUI/RingRunRemindPanel/bank/roundNum UISprite
/UIRoot/InGameUI/RingRunRemindPanel/ShieldButton UIButton onClick=@/UIRoot/InGameUI/RingRunRemindPanel:ClosePanel
/UIRoot/InGameUI/TalkingPanel TalkingPanel talkObj=@/UIRoot/InGameUI/TalkingPanel/Talk talkText=@/UIRoot/InGameUI/TalkingPanel/Talk picText=@/UIRoot/InGameUI/TalkingPanel/Pic sprs=@/UIRoot/InGameUI/TalkingPanel/Pic
/UIRoot/InGameUI/TalkingPanel/Talk UILabel
/UIRoot/InGameUI/TalkingPanel/Pic UILabel UISprite
/UIRoot/InGameUI/BallShower BallShower active=false ballSprs=[16]
/UIRoot/InGameUI/ReLifePanel ReLifePanel active=false timerNum=@/UIRoot/InGameUI/ReLifePanel/Timer tipTextSpr=@/UIRoot/InGameUI/ReLifePanel/Tip priceLabel=@/UIRoot/InGameUI/ReLifePanel/Price
/UIRoot/InGameUI/ReLifePanel/Timer UISprite
/UIRoot/InGameUI/ReLifePanel/Tip UISprite
/UIRoot/InGameUI/ReLifePanel/Price UILabel
/UIRoot/InGameUI/ReLifePanel/CancelButton2
/UIRoot/InGameUI/ReLifePanel/Cancel UIButton onClick=@/UIRoot/InGameUI/ReLifePanel:OnBack
/UIRoot/InGameUI/ReLifePanel/ReLife UIButton onClick=@/UIRoot/InGameUI/ReLifePanel:OnReLife
/UIRoot/InGameUI/LostPanel LostPanel UIPanel active=false nowScoreLabel=@/UIRoot/InGameUI/LostPanel/Win/Points nowScoreLabel2=@/UIRoot/InGameUI/LostPanel/Win/Score maxScoreLabel=@/UIRoot/InGameUI/LostPanel/Win/Title levelLabel=@/UIRoot/InGameUI/LostPanel/Win/Level levelProg=@/UIRoot/InGameUI/LostPanel/Win/Level addExpLabel=@/UIRoot/InGameUI/LostPanel/Win/Exp goldLabel=@/UIRoot/InGameUI/LostPanel/Win/Gold goldAdd=@/UIRoot/InGameUI/LostPanel/Win/GoldAdd scoreAdd=@/UIRoot/InGameUI/LostPanel/Win/ScoreAdd liveLabel=@/UIRoot/InGameUI/LostPanel/Win/Live lostLabel=@/UIRoot/InGameUI/LostPanel/Button overPar=@/UIRoot/InGameUI/LostPanel/OverPar winPanel=@/UIRoot/InGameUI/LostPanel/Win lostPanel=@/UIRoot/InGameUI/LostPanel/Lost starUI=@/UIRoot/InGameUI/LostPanel/Win/Stars myLostShower=@/UIRoot/InGameUI/LostPanel/Lost histroyHighestSprite=@/UIRoot/InGameUI/LostPanel/History histroyAnim=@/UIRoot/InGameUI/LostPanel/History weekHighestSprite=@/UIRoot/InGameUI/LostPanel/Week weekAnim=@/UIRoot/InGameUI/LostPanel/Week giftPanel=@/UIRoot/InGameUI/LostPanel/Gift
/UIRoot/InGameUI/LostPanel/Win/Points UILabel
/UIRoot/InGameUI/LostPanel/Win/Title UILabel
/UIRoot/InGameUI/LostPanel/Win/Level UILabel UISlider
/UIRoot/InGameUI/LostPanel/Win/Exp UILabel
/UIRoot/InGameUI/LostPanel/Win/Gold UILabel
/UIRoot/InGameUI/LostPanel/Win/GoldAdd UILabel
/UIRoot/InGameUI/LostPanel/Win/ScoreAdd UILabel
/UIRoot/InGameUI/LostPanel/History UISprite Animation active=false
/UIRoot/InGameUI/LostPanel/Week UISprite Animation active=false
/UIRoot/InGameUI/LostPanel/Gift
/UIRoot/InGameUI/LostPanel/Button UILabel UIButton onClick=@/UIRoot/InGameUI:ContinueStage
/UIRoot/InGameUI/LostPanel/Win/Next UIButton onClick=@/UIRoot/InGameUI:OnNextButton
/UIRoot/InGameUI/LostPanel/Restart UIButton onClick=@/UIRoot/InGameUI:OnRestartLevelButton
/UIRoot/InGameUI/LostPanel/Over UIButton onClick=@/UIRoot/InGameUI:OnOverButton
/UIRoot/InGameUI/LostPanel/Share UIButton onClick=@/UIRoot/InGameUI/LostPanel:ShareScore
/UIRoot/InGameUI/LostPanel/OverPar ParticleSystem
/UIRoot/InGameUI/LostPanel/Win/Score UILabel
/UIRoot/InGameUI/LostPanel/Win/Live UILabel
/UIRoot/InGameUI/LostPanel/Win/Stars StarShower IsUI=true starsUI=@/UIRoot/InGameUI/LostPanel/Win/Stars/Star{1-3} bombPar=@/UIRoot/InGameUI/LostPanel/Win/Stars live=@/UIRoot/InGameUI/LostPanel/Win/Live liveTrans=@/UIRoot/InGameUI/LostPanel/Win/Live goalTrans=@/UIRoot/InGameUI/LostPanel/Win/Gold goldPre=@prefab:Prefabs/Gold livePar=@/UIRoot/InGameUI/LostPanel/Win/Live
/UIRoot/InGameUI/LostPanel/Win/Stars/Star{1-3} UISprite Animation
/UIRoot/InGameUI/LostPanel/Lost LostShower scoreLabel=@/UIRoot/InGameUI/LostPanel/Lost/Score xSprs=[2] myShowers=@/UIRoot/InGameUI/LostPanel/Lost/Goal{1-2} tipTextSpr=@/UIRoot/InGameUI/LostPanel/Lost/Tip
/UIRoot/InGameUI/LostPanel/Lost/Score UILabel
/UIRoot/InGameUI/LostPanel/Lost/Goal{1-2} MissionShower mySpr=@/UIRoot/InGameUI/LostPanel/Lost/Goal{1-2} myText=@/UIRoot/InGameUI/LostPanel/Lost/Goal{1-2}
/UIRoot/InGameUI/LostPanel/Lost/Tip UISprite
/UIRoot/InGameUI/LevelUpPanel LevelUpPanel active=false rewardText1=@/UIRoot/InGameUI/LevelUpPanel/Reward1 rewardSpr1=@/UIRoot/InGameUI/LevelUpPanel/Reward1/Icon rewardText2=@/UIRoot/InGameUI/LevelUpPanel/Reward2 addScoreText=@/UIRoot/InGameUI/LevelUpPanel/ScoreAdd lnc=@/UIRoot/InGameUI/LevelUpPanel/Level
/UIRoot/InGameUI/LevelUpPanel/Reward{1-2} UILabel
/UIRoot/InGameUI/LevelUpPanel/Reward1/Icon UISprite
/UIRoot/InGameUI/LevelUpPanel/ScoreAdd UILabel
/UIRoot/InGameUI/LevelUpPanel/Level LevelNumberController numberSprite1=@/UIRoot/InGameUI/LevelUpPanel/Level/Number1 numberSprite2=@/UIRoot/InGameUI/LevelUpPanel/Level/Number2
/UIRoot/InGameUI/LevelUpPanel/Level/Number{1-2} UISprite
/UIRoot/InGameUI/LevelUpPanel/OK UIButton onClick=@/UIRoot/InGameUI:DisLevelUpPanel
/UIRoot/InGameUI/TutorialPanel TutorialPanel active=false
/UIRoot/InGameUI/OverFriendPanel OverFriendPanel active=false
""/UI Root (2D)/InGameUI/Panel""

scene 4 = 1
/LevelConfig NeedTiming=true MIssions=SCOREGET ScoreDist=1900 LimitTimeConfig=30

scene 12 = 1
/LevelConfig NeedTiming=true MIssions=SCOREGET ScoreDist=2700 LimitTimeConfig=30

scene 8 = 1
/LevelConfig MIssions=RINGRUNMISSION

scene 10001 = 1
/LevelConfig HasBoss=true MIssions=BOSSKILLER bossPos=@/LevelConfig/Boss
/LevelConfig/Boss localPosition=0,250,0

scene -1 = 1
/LevelConfig RingRunPathChanger NeedTiming=true TheLevelName=无尽模式

scene -2 = 1
/UIRoot/InGameUI inGameHand=@/InGameHand
/UIRoot/InGameUI/TutorialPanel/Menu UIButton onClick=@/UIRoot/InGameUI:OnMenuButton
/InGameHand HandMover active=false
/InGameHand/hand tk2dSprite

prefab Prefabs/LevelCommonObj
/LevelCommonObj GameStateController BossMgr TowerMgr SkillBonusMgr VictoryController TutorialMgr timePar=@/LevelCommonObj skillBonusPrefab=@prefab:Prefabs/SkillBonus
/LevelCommonObj/Score ScoreMgr scoreTextPrefab=@prefab:Prefabs/ScoreText
/LevelCommonObj/Effects ExplosionMgr birdExpPrefab=@prefab:Prefabs/BirdExp colorEraseExpPrefab=@prefab:Prefabs/BirdExp colorChangeExpPrefab=@prefab:Prefabs/BirdExp bombExpPrefab=@prefab:Prefabs/Effect electricPrefab=@prefab:Prefabs/Effect iceBreakPrefab=@prefab:Prefabs/Effect iceExpPrefab=@prefab:Prefabs/Effect fireBombPrefab=@prefab:Prefabs/Effect crystalPrefab=@prefab:Prefabs/Effect coinPrefab=@prefab:Prefabs/Coin timeAddPrefab=@prefab:Prefabs/TimeAdd timeVFXPrefab=@prefab:Prefabs/TimeVFX pathParPrefab=@prefab:Prefabs/PathPar iceObj=@/LevelCommonObj/Effects/Ice
/LevelCommonObj/Effects/Ice active=false
/LevelCommonObj/Monsters MonsterCreator MonsterListMgr BirdAjuster monsterPrefab=@prefab:Prefabs/Monster myAjuster=@/LevelCommonObj/Monsters
/LevelCommonObj/ShootPoint ShootPoint monsterPrefab=@prefab:Prefabs/Monster bulletPerfab=@prefab:Prefabs/FireBullet cannon=@/LevelCommonObj/ShootPoint/cannon firePoint=@/LevelCommonObj/ShootPoint/Fire nextPoint=@/LevelCommonObj/ShootPoint/Next mySkillPar=@/LevelCommonObj/ShootPoint myBallPar=@/LevelCommonObj/ShootPoint raySpr=@/LevelCommonObj/ShootPoint/Ray lockObj=@/LevelCommonObj/ShootPoint/Lock
/LevelCommonObj/ShootPoint/cannon tk2dSpriteAnimator BoxCollider size=80,80,1
/LevelCommonObj/ShootPoint/Fire localPosition=0,40,0
/LevelCommonObj/ShootPoint/Next localPosition=0,-40,0
/LevelCommonObj/ShootPoint/Ray tk2dSprite
/LevelCommonObj/ShootPoint/Lock

prefab Prefabs/Monster
/Monster Monster mySpr=@/Monster buffAnim=@/Monster/Buff effectAnim=@/Monster/Effect tuiQiuAnim=@/Monster/TuiQiu fireBallPar=@/Monster/Fire elcBallPar=@/Monster/Electric ringPar=@/Monster/Ring colorBall=@/Monster/Color
/Monster/Buff
/Monster/Effect
/Monster/TuiQiu
/Monster/Fire
/Monster/Fire/WaiKe ParticleSystem
/Monster/Fire/HuoQiu_New ParticleSystem
/Monster/Fire/DiSe ParticleSystem
/Monster/Fire/TuoWeiQuan ParticleSystem
/Monster/Electric
""/Monster/Electric/CFX3 Electricity"" ParticleSystem
""/Monster/Electric/CFX3 Electricity Anim"" ParticleSystem
""/Monster/Electric/CFX3 Sparkles"" ParticleSystem
""/Monster/Electric/Particle System"" ParticleSystem
/Monster/Ring
/Monster/Color ColorChangeBall ParticleSystem pars=[6]
/Monster/Color/XuanZhuan ParticleSystem
/Monster/Color/XiRu ParticleSystem
/Monster/Color/Wu ParticleSystem

prefab Prefabs/FireBullet
/FireBullet FireBullet par=@/FireBullet

prefab Prefabs/SkillBonus
/SkillBonus SkillBonus bonusSpr=@/SkillBonus

prefab Prefabs/ScoreText
/ScoreText tk2dTextMesh

prefab Prefabs/BirdExp
/BirdExp BirdPar mainPar=@/BirdExp childPar=@/BirdExp

prefab Prefabs/Effect
/Effect

prefab Prefabs/Coin
/Coin FlyMonster myAnim=@/Coin myPars=[4]

prefab Prefabs/TimeAdd
/TimeAdd TimeAddBonus par=@/TimeAdd

prefab Prefabs/TimeVFX
/TimeVFX TimeAddVFX par=@/TimeVFX

prefab Prefabs/PathPar
/PathPar PathParticle Par=@/PathPar ParPath=@/PathPar

prefab Prefabs/Gold
/Gold MakeGold

prefab Prefabs/GoldShop
/GoldShop GoldShop
/GoldShop/Contents UIScrollView
/GoldShop/Contents/Grid UICenterOnChild
/GoldShop/Contents/Grid/Diamond/Item{1-3} GoldShopItem
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Name UILabel
/GoldShop/Contents/Grid/Diamond/Item{1-3}/PriceLabel UILabel
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Button UIButton
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/DiamondSprite
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/NumberLabel UILabel
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Diamond/SpriteY/GiveLabel UILabel
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/GoldSprite
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/NumberLabel
/GoldShop/Contents/Grid/Diamond/Item{1-3}/Gold/GiveLabel
/GoldShop/Contents/Grid/Gold/Item{1-3} GoldShopItem
/GoldShop/Contents/Grid/Gold/Item{1-3}/Name UILabel
/GoldShop/Contents/Grid/Gold/Item{1-3}/PriceLabel UILabel
/GoldShop/Contents/Grid/Gold/Item{1-3}/Button UIButton
/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/DiamondSprite
/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/NumberLabel UILabel
/GoldShop/Contents/Grid/Gold/Item{1-3}/Diamond/SpriteY/GiveLabel UILabel
/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/GoldSprite
/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/NumberLabel
/GoldShop/Contents/Grid/Gold/Item{1-3}/Gold/GiveLabel
/GoldShop/TitleSpr UISprite
/GoldShop/Tabs/DiamondButton/Label UILabel
/GoldShop/Tabs/GoldButton/Label UILabel
/GoldShop/Tabs/DiamondChoice
/GoldShop/Tabs/GoldChoice
/GoldShop/Background/Button/DiamondNum UILabel
/GoldShop/Background/Button/Label UILabel
/GoldShop/Background/Button/Sprite UISprite
/GoldShop/CloseButton UIButton onClick=@/GoldShop:Close

prefab Prefabs/InGameBoss
/InGameBoss NormalBoss mySpr=@/InGameBoss monsterPrefab=@prefab:Prefabs/Monster healthSprs=[3] yunObj=@/InGameBoss/Yun
/InGameBoss/Yun

prefab Prefabs/BullBoss
/BullBoss BullBoss mySpr=@/BullBoss healthSprs=[3] yunObj=@/BullBoss/Yun bulletPrefab=@prefab:Prefabs/BullBullet
/BullBoss/Yun

prefab Prefabs/BullBullet
/BullBullet BullBullet myPar=@/BullBullet

prefab Prefabs/TweenBoss
/TweenBoss TweenBoss mySpr=@/TweenBoss monsterPrefab=@prefab:Prefabs/Monster healthSprs=[3] yunObj=@/TweenBoss/Yun
/TweenBoss/Yun

prefab Prefabs/ChangeBullet
/ChangeBullet ChangeBullet myPar=@/ChangeBullet

prefab Prefabs/StarBonus
/StarBonus StarBonus UISprite itemSprite=@/StarBonus amountLabel=@/StarBonus/Amount
/StarBonus/Amount UILabel
";

	/// <summary>
	/// Maps a lower-cased scene name to its lines. All names on one header map to the very same
	/// list object, while a section begun with "= B" gets its own copy of B's list, so lines added
	/// for scene 4 reach neither scene 1 nor the twelve other names that share scene 1's list.
	/// </summary>
	static readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
	/// <summary>
	/// Maps a prefab path, exactly as written after "prefab ", to its lines; these keys are not
	/// lower-cased, so "Prefabs/Monster" must be requested in that exact case.
	/// </summary>
	static readonly Dictionary<string, List<string>> prefabs = new Dictionary<string, List<string>>();
	/// <summary>
	/// Maps a simple class name to its type, for the script names on object lines; namespaces play
	/// no part, and when two types share a name, the one met first in the scan is kept.
	/// </summary>
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
	/// <summary>
	/// Matches "{a-b}" with decimal bounds, such as "{1-96}". Only the first match in a path or
	/// value is expanded; every copy of that exact text is replaced, but a second, different range
	/// in the same token stays as written.
	/// </summary>
	static readonly Regex range = new Regex(@"\{(\d+)-(\d+)\}");

	// The table is read once; each Install (a fresh start of the host) hands it to the engine again.
	static Scenes()
	{
		// Holds the list opened by the current header; object lines are appended to it until the
		// next header. It starts null, so the table must open with a header before any object
		// line.
		List<string> section = null;
		// The verbatim string is split at '\n' only. Each doubled quote in it is one '"'
		// character, which Tokens later reads as quoting a path that holds spaces.
		foreach (string raw in Table.Split('\n'))
		{
			// Trimming removes leading tabs or spaces and any carriage return left by splitting on
			// '\n', so the header tests and path tokens see bare text.
			string line = raw.Trim();
			// Blank lines are skipped, including the one right after the string's opening quote.
			if (line.Length == 0) continue;
			if (line.StartsWith("scene "))
			{
				// Everything after "scene " is split at '='. For "scene 4 = 1" this gives "4 " and
				// " 1": the left part holds the scene names and the right part the base scene.
				// Without '=' there is one part, and the section starts empty.
				string[] names = line.Substring(6).Split('=');
				// For a base, the lookup uses the trimmed, lower-cased name and throws
				// KeyNotFoundException if that scene has not been read yet. The new List copies
				// the base's finished lines, so the derived scene first builds every object of
				// scene 1 and then applies its own lines. Those lines set LevelConfig values
				// again, or add objects such as /InGameHand for scene -2 and /LevelConfig/Boss for
				// scene 10001.
				section = names.Length > 1 ? new List<string>(scenes[names[1].Trim().ToLowerInvariant()]) : new List<string>();
				// Each space-separated name is stored lower-cased against the same section, so
				// "scene 1 2 3 ..." makes thirteen keys that point at one list. A later header
				// that names the same scene replaces its entry.
				foreach (string name in names[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) scenes[name.ToLowerInvariant()] = section;
			}
			else if (line.StartsWith("prefab ")) prefabs[line.Substring(7).Trim()] = section = new List<string>();
			else
			{
				// Only the first space-separated piece, the start of the path, decides whether the
				// whole line is repeated. A quoted path with spaces still works when its range
				// lies before the first space, as in the "Progress Bar" lines; a range after that
				// space would not be seen here.
				Match m = range.Match(line.Split(' ')[0]);
				// Without a range in the path, each token goes through Items, which turns a ranged
				// value into a comma list. With one, the loop below emits one line per number and
				// replaces that range text everywhere in the line: "/UIRoot/InGameUI/Skill{1-3}
				// ... onClick=@/UIRoot/InGameUI/Skill{1-3}:UseSkill" becomes three lines, each
				// pointing its button at its own Skill object. Those repeated lines skip Items, so
				// any other range in them stays literal.
				if (!m.Success) section.Add(string.Join(" ", Array.ConvertAll(line.Split(' '), Items)));
				else for (int i = int.Parse(m.Groups[1].Value); i <= int.Parse(m.Groups[2].Value); i++) section.Add(line.Replace(m.Value, i.ToString()));
			}
		}
		// Assembly "Game" is loaded by name and scanned before the assembly that holds
		// UnityEngine.Object, so a game class with the same simple name as an engine class is the
		// one indexed. If Load throws, the type initializer fails, and every later use of Scenes
		// throws TypeInitializationException.
		foreach (Assembly a in new Assembly[] { Assembly.Load("Game"), typeof(Object).Assembly })
			foreach (Type t in a.GetTypes())
				if (!types.ContainsKey(t.Name)) types[t.Name] = t;
	}

	public static void Install()
	{
		// The builder looks up the scene name lower-cased. For a known scene it builds a new set
		// of objects from that scene's lines and returns true; an unknown name returns false and
		// builds nothing. The root that Build returns is not used for scenes.
		Engine.SceneBuilder = name =>
		{
			List<string> lines;
			if (!scenes.TryGetValue(name.ToLowerInvariant(), out lines)) return false;
			Build(lines);
			return true;
		};
		// Each prefab request builds a new copy of the prefab's objects and returns the root of
		// the object on its first line; for "Prefabs/Monster" that is /Monster. An unknown path
		// gives null.
		Engine.PrefabLoader = path => prefabs.ContainsKey(path) ? Build(prefabs[path]) : null;
	}

	/// <summary>
	/// Expands one token whose value holds a range into a comma list, which Convert later splits
	/// into array or list items. For example, "chapters=@/.../Chapter{1-6}/Gate" keeps "chapters="
	/// and yields "@/.../Chapter1/Gate,@/.../Chapter2/Gate" and so on up to Chapter6. A token
	/// without a range is returned unchanged.
	/// </summary>
	static string Items(string token)
	{
		Match m = range.Match(token);
		if (!m.Success) return token;
		// eq is the index just past the first '=', or 0 when the token has none. The text before
		// it is the "name=" prefix and the text after it is the value; without '=' the whole token
		// is repeated.
		int eq = token.IndexOf('=') + 1;
		List<string> items = new List<string>();
		// The range text is replaced in the value only, once for each number from a to b
		// inclusive. If a is greater than b, nothing is added and the token becomes just "name=".
		for (int i = int.Parse(m.Groups[1].Value); i <= int.Parse(m.Groups[2].Value); i++) items.Add(token.Substring(eq).Replace(m.Value, i.ToString()));
		return token.Substring(0, eq) + string.Join(",", items);
	}

	/// <summary>
	/// Builds one section's objects and returns the root of the object named on its first line, or
	/// null for a section with no lines, such as TestScene. The first pass makes every path and
	/// adds its scripts; the second pass sets values. A value such as
	/// "pauseTween=@/UIRoot/InGameUI/PauseMenu" names an object whose line comes later, and that
	/// object's components must already exist so that Pick finds them instead of adding new ones.
	/// </summary>
	static GameObject Build(List<string> lines)
	{
		// Maps each full path to its object, for this call only, so each build makes new objects
		// and an "@/path" value can only name an object of the same section.
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		GameObject first = null;
		foreach (string line in lines)
		{
			List<string> parts = Tokens(line);
			// Make reuses the object already made for this exact path, so a path on two lines,
			// such as /UIRoot/Camera/Panel in mainScene, is one object that gets the scripts from
			// both lines.
			GameObject go = Make(parts[0], made);
			// transform.root climbs to the top object, so a first line for "/UIRoot/InGameUI"
			// would return /UIRoot. Later lines never change the result.
			if (first == null) first = go.transform.root.gameObject;
			foreach (string p in parts)
				if (p != parts[0] && !p.Contains("="))
				{
					// Every token after the path that holds no '=' is a script name. An unknown
					// name throws, and a script named twice for one path has AddComponent called
					// again.
					if (!types.ContainsKey(p)) throw new Exception("Scenes: no script " + p);
					go.AddComponent(types[p]);
				}
		}
		// The second pass sets values in line order, so a scene begun with "= 1" applies its own
		// lines after scene 1's, and its values win: scene 4 sets MIssions=SCOREGET after scene
		// 1's MIssions=[0].
		foreach (string line in lines)
		{
			List<string> parts = Tokens(line);
			foreach (string p in parts)
			{
				int eq = p.IndexOf('=');
				// eq > 0 skips the path and script tokens. The split is at the first '=', so a
				// value may itself contain '='. made[parts[0]] always finds the object, because
				// the first pass made every path.
				if (eq > 0) Set(made[parts[0]], p.Substring(0, eq), p.Substring(eq + 1), made);
			}
		}
		// Scene requests ignore this value, while prefab requests return it as the loaded object,
		// so a prefab's first line should name its top object.
		return first;
	}

	// Split at spaces outside double quotes; the quotes themselves are dropped.
	internal static List<string> Tokens(string line)
	{
		List<string> parts = new List<string>();
		string cur = "";
		bool quoted = false;
		// Appending a space flushes the last token. Runs of spaces give no empty tokens, and an
		// empty pair of quotes adds nothing. "\"/Main Camera\" Camera tag=MainCamera" gives "/Main
		// Camera", "Camera" and "tag=MainCamera". Program also uses this to split typed commands.
		foreach (char ch in line + " ")
			if (ch == '"') quoted = !quoted;
			else if (ch != ' ' || quoted) cur += ch;
			else if (cur.Length > 0) { parts.Add(cur); cur = ""; }
		return parts;
	}

	static GameObject Make(string path, Dictionary<string, GameObject> made)
	{
		GameObject go;
		if (made.TryGetValue(path, out go)) return go;
		// The object takes the last path piece as its name and is placed under the object for the
		// rest of the path, which is made first if needed, so an ancestor such as
		// /UIRoot/Camera/Panel/TopAnchor exists without a line of its own. For "/UIRoot" the slash
		// is at index 0, so the object gets no parent and becomes a root; a path with no slash
		// does too.
		int slash = path.LastIndexOf('/');
		go = new GameObject(path.Substring(slash + 1));
		if (slash > 0) go.transform.parent = Make(path.Substring(0, slash), made).transform;
		made[path] = go;
		return go;
	}

	static void Set(GameObject go, string name, string value, Dictionary<string, GameObject> made)
	{
		// tag and active are handled before any component is searched, so a script field named tag
		// or active cannot be set from the table. active uses bool.Parse, which accepts "true" or
		// "false" in any case, and takes effect when its token is reached in the line.
		if (name == "tag") { go.tag = value; return; }
		if (name == "active") { go.SetActive(bool.Parse(value)); return; }
		// Components are tried in the order GetComponents returns them, and the first one that has
		// the name takes the value, so when two scripts on one object share a field name, only one
		// of them ever gets it. Each type is walked from the component's class up through its
		// bases with DeclaredOnly, because GetField on a derived class does not return a base
		// class's private fields; this way inherited members such as enabled are found too.
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				// Only instance members are searched, public or not, so a script's static fields
				// cannot be set from the table.
				const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, all);
				if (f != null) { f.SetValue(c, Convert(f.FieldType, value, go, name, made)); return; }
				PropertyInfo p = t.GetProperty(name, all);
				// At each level a field is preferred to a property of the same name. A read-only
				// property is passed over, and the search goes on up the hierarchy and then to the
				// next component.
				if (p != null && p.CanWrite) { p.SetValue(c, Convert(p.PropertyType, value, go, name, made)); return; }
			}
		// Reached when no component, at any level, has a field or writable property of that name,
		// as with a misspelt name.
		throw new Exception("Scenes: no field " + name + " on " + go.name);
	}

	/// <summary>
	/// Turns one table value into an object of the member's type, trying in order: collections,
	/// event delegates, prefab and object references, enums, vectors, and then plain values. A
	/// collection calls back in for each item with the item type, so a list of references or enums
	/// is written as single values joined by commas.
	/// </summary>
	static object Convert(Type type, string value, GameObject owner, string name, Dictionary<string, GameObject> made)
	{
		// element is the item type of an array (T[]) or a List<T>, and null for anything else.
		// Other collection types, such as a Dictionary, fall through to the single-value cases
		// below.
		Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
		if (element != null)
		{
			// Outside brackets the value is split at every comma and each piece is converted as
			// one item, so an item cannot itself contain a comma.
			// "onClick=@a:PlayForward,@b:Refresh,@c:Refresh" on Live/AddButton gives, for a list
			// field, three delegates in that order.
			List<object> items = new List<object>();
			// "[n]" makes n blank items instead of parsing values, each named from the field name
			// and its index: "healthSprs=[3]" on /InGameBoss gives children healthSprs0 to
			// healthSprs2 when the items are components or objects. "[0]" gives an empty array or
			// list. The count must be a plain integer, or int.Parse throws.
			if (value.StartsWith("[") && value.EndsWith("]"))
				for (int i = int.Parse(value.Substring(1, value.Length - 2)); items.Count < i; )
					items.Add(Blank(element, owner, name + items.Count));
			else
				foreach (string v in value.Split(',')) items.Add(Convert(element, v, owner, name, made));
			// A new collection is created and filled, so the table's value replaces whatever the
			// member held, such as a button's existing onClick list, instead of adding to it. A
			// List type is made through its parameterless constructor.
			IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
			// Arrays are filled by index and lists by Add, so the result has exactly as many items
			// as the value listed or the brackets asked for.
			for (int i = 0; i < items.Count; i++)
				if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
			return list;
		}
		if (type == typeof(EventDelegate))
		{
			// An event is written as "@/path:Method". The last colon splits it, and Substring(1,
			// colon - 1) drops the '@': "@/UIRoot/InGameUI:OnPauseButton" yields the path
			// "/UIRoot/InGameUI" and the method "OnPauseButton". The path must be in the same
			// section, or the lookup throws KeyNotFoundException.
			int colon = value.LastIndexOf(':');
			string method = value.Substring(colon + 1);
			// The first MonoBehaviour on that object with an instance method of that name taking
			// no parameters is bound. Methods that take arguments are not matched, and when
			// nothing fits, the value is rejected with an exception.
			foreach (MonoBehaviour mb in made[value.Substring(1, colon - 1)].GetComponents<MonoBehaviour>())
				if (mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) return new EventDelegate(mb, method);
			throw new Exception("Scenes: no method " + value);
		}
		// "@prefab:" passes the path after the prefix to Resources.Load, for example
		// "Prefabs/StarBonus" for bonusPre, while a plain "@" names an object of this build. In
		// both cases Pick returns the object itself or one of its components, to match the
		// member's type.
		if (value.StartsWith("@prefab:")) return Pick(type, Resources.Load(value.Substring(8)));
		if (value.StartsWith("@")) return Pick(type, made[value.Substring(1)]);
		// Enum names are matched ignoring case; a name the enum lacks throws ArgumentException.
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (type == typeof(Vector3) || type == typeof(Vector4))
		{
			// Vectors are written as numbers separated by commas and parsed with the invariant
			// culture, so decimals use '.': "0,1000,0" becomes Vector3(0, 1000, 0), and four
			// numbers make a Vector4. Numbers past the third or fourth are ignored, and too few
			// throw IndexOutOfRangeException.
			float[] v = Array.ConvertAll(value.Split(','), x => float.Parse(x, CultureInfo.InvariantCulture));
			return type == typeof(Vector4) ? (object)new Vector4(v[0], v[1], v[2], v[3]) : new Vector3(v[0], v[1], v[2]);
		}
		// Everything else goes through ChangeType with the invariant culture: "480" becomes an int
		// or a float to suit the member, "true" a bool, and text stays a string. A type that
		// ChangeType cannot reach throws InvalidCastException.
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static object Pick(Type type, Object obj)
	{
		// A loaded object that is not a GameObject, including null from a failed load, is returned
		// as it is. A member typed GameObject, UnityEngine.Object or object gets the GameObject
		// itself, because IsAssignableFrom accepts all three.
		GameObject go = obj as GameObject;
		if (go == null || type.IsAssignableFrom(typeof(GameObject))) return obj;
		// Any other member type is treated as a component type: the object's own component of that
		// type is used, and when it has none, one is added. A reference can therefore attach a
		// script that no line names, and the first pass must have added the named ones so they are
		// found here instead of duplicated.
		return go.GetComponent(type) ?? go.AddComponent(type);
	}

	static object Blank(Type type, GameObject owner, string name)
	{
		// For component or GameObject items, a child object named like "stars0" is made under the
		// owner, and Pick returns it or adds a component of the item type to it. So
		// "ballSprs=[16]" makes sixteen children of /UIRoot/InGameUI/BallShower when its items are
		// components.
		if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
		{
			// The new child is part of the owner's subtree, so Program's print command lists it
			// under the owner's path like any other object.
			GameObject go = new GameObject(name);
			go.transform.parent = owner.transform;
			return Pick(type, go);
		}
		// A blank string is empty text, not null. Other item types get a default instance from
		// Activator.CreateInstance: zero for numbers, and a new object for classes with a
		// parameterless constructor.
		if (type == typeof(string)) return "";
		return Activator.CreateInstance(type);
	}
}
