/// <summary>
/// Every sound the game plays. AudioContainer keeps one clip list per value, indexed by the value.
/// </summary>
public enum SoundType
{
    ButtonSound,
    LevelSound,
    AchievementSound,
    CountSound,
    PropellerSound,
    PlainSound,
    NosediveSound,
    ExplosionSound,
    PaintingLineSound,
    PickUpMagnetSound,
    WorkMagnetSound,
    FirstWorldCoinSound,
    SecondWorldCoinSound,
    ThirdWorldCoinSound,
    FirstWorldBonusSound,
    SecondWorldBonusSound,
    ThirdWorldBonusSound
}
