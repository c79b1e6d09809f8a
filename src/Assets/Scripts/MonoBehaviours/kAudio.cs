using System.Linq;

public class kAudio
{
    public enum SFX : int
    {
        None = 0,

        ButtonClick,
        CashCollect,
        TreeClick,
        FarmPlace,
        FarmBG,
        BirdKill,
        MenuOpen,
        MenuClose,
        TractorHorn,
        NewsPaper,
        squarecrowEntry,
        Upgrade,
        HireManager,
        SpinWheelWithReward,
        AddCoin,
        BoostSuccess
    }

    public enum BackgroundMusic : int
    {
        None = 0,

        backgroundMusic,
        ChestOpeningBackgroundMusic, //Can be added from Result Screen if you wish
        BattleBackgroundMusic,
        ResultScreenBackgroundMusic,
        MenuBackgroundMusic, // Background music in the Menu Screen after returning from BattleScreen
    }
}
