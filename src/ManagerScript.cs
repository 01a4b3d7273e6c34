 /// <summary>
 /// Holds a fixed table of Mission objects, one inner array per biome, inside a single lazily
 /// created instance and answers static lookups against it. Every lookup except
 /// GetInfinitiveMission goes through Instance and then GetMissionsPrivate, which picks the inner
 /// array for a Biome by position, and then indexes or measures that array. The table is built by
 /// the field initializer when the first lookup makes Init run, and the same Mission objects are
 /// returned on every later call. The numbered trailing comments run on across arrays, while lookup
 /// indexes restart at zero in each biome.
 /// </summary>
 public class ManagerScript
{
    /// <summary>
    /// Stays null until a static lookup first reads Instance, which then fills it once.
    /// </summary>
    private static ManagerScript _Instance;
    /// <summary>
    /// Bypasses the table and Instance entirely, so this mission's settings come from Mission
    /// itself and are not affected by any biome array.
    /// </summary>
    public static Mission GetInfinitiveMission() => Mission.GetInfinitiveMission();
    /// <summary>
    /// The number is a zero-based index into the biome's own array, so GetMission(Biome.EpisodeII,
    /// 0) returns the entry commented 12-Mission. A number below zero, or at or past that array's
    /// length, throws IndexOutOfRangeException. A Biome value outside the seven switch cases gets
    /// null from GetMissionsPrivate, so the indexing throws NullReferenceException.
    /// </summary>
    public static Mission GetMission(Biome b, int number) => Instance.GetMissionsPrivate(b)[number];

    /// <summary>
    /// True only when the number equals the biome's array length: EpisodeI holds eleven entries, so
    /// IsLast(Biome.EpisodeI, 11) is true, while IsLast(Biome.EpisodeI, 10), the index of the entry
    /// commented 11-Mission, is false.
    /// </summary>
    public static bool IsLast(Biome b, int number) => Instance.GetMissionsPrivate(b).Length == number;

    /// <summary>
    /// Gives 11, 15, 20, 16, 18, 19 and 4 for the seven mapped biomes in switch order.
    /// GamePrefsManager.Cheats uses this as its inner loop bound, so changing an array's length
    /// changes how many progress entries it writes.
    /// </summary>
    public static int MissionCount(Biome b) => Instance.GetMissionsPrivate(b).Length;

    /// <summary>
    /// Outer position is the only link to a Biome, so reordering or inserting an inner array
    /// reassigns missions unless the switch in GetMissionsPrivate changes with it. Each entry
    /// passes a float and eight integers to the Mission constructor, which sets their meaning.
    /// Saved star progress is keyed by biome label and zero-based position, so inserting or
    /// removing an entry mid-array moves every later mission onto another mission's stored stars.
    /// The trailing numbers are comments only.
    /// </summary>
    private Mission[][] mission = new Mission[][]
     {
         new Mission[]
         {
             new Mission(15f, 00, 00, 0, 00, 00, 00, 00, 00), // 1-Mission
             new Mission(15f, 02, 00, 0, 00, 00, 00, 00, 00), // 2-Mission
             new Mission(15f, 03, 00, 0, 00, 00, 00, 00, 00), // 3-Mission
             new Mission(15f, 01, 01, 0, 00, 01, 00, 00, 00), // 4-Mission
             new Mission(15f, 01, 01, 0, 00, 01, 00, 00, 00), // 5-Mission
             new Mission(15f, 00, 01, 0, 00, 02, 01, 00, 00), // 6-Mission
             new Mission(15f, 01, 02, 0, 00, 01, 01, 00, 00), // 7-Mission
             new Mission(15f, 01, 02, 0, 00, 02, 01, 00, 00), // 8-Mission
             new Mission(15f, 00, 02, 0, 00, 03, 02, 00, 00), // 9-Mission
             new Mission(15f, 00, 01, 0, 00, 02, 04, 00, 00), // 10-Mission
             new Mission(15f, 01, 02, 0, 00, 01, 04, 00, 00) // 11-Mission
         },
         new Mission[]
         {
             new Mission(15f, 01, 01, 0, 00, 02, 01, 00, 00), // 12-Mission
             new Mission(15f, 01, 01, 0, 00, 01, 02, 00, 00), // 13-Mission
             new Mission(15f, 00, 01, 1, 00, 02, 01, 00, 00), // 14-Mission
             new Mission(15f, 00, 01, 1, 00, 02, 02, 00, 00), // 15-Mission
             new Mission(15f, 00, 00, 1, 00, 02, 02, 01, 00), // 16-Mission
             new Mission(15f, 00, 00, 1, 00, 02, 03, 01, 00), // 17-Mission
             new Mission(15f, 00, 00, 1, 00, 02, 03, 02, 00), // 18-Mission
             new Mission(15f, 00, 01, 1, 00, 01, 02, 02, 00), // 19-Mission
             new Mission(15f, 00, 00, 0, 00, 01, 04, 03, 00), // 20-Mission
             new Mission(15f, 00, 00, 1, 00, 02, 03, 02, 00), // 21-Mission
             new Mission(15f, 00, 00, 1, 00, 01, 04, 02, 00), // 22-Mission
             new Mission(15f, 00, 00, 0, 00, 01, 03, 03, 00), // 23-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 02, 04, 00), // 24-Mission
             new Mission(15f, 00, 00, 1, 00, 01, 03, 03, 00), // 25-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 03, 04, 00), // 26-Mission
         },
         new Mission[]
         {
             new Mission(15f, 00, 00, 1, 00, 02, 01, 00, 00), // 27-Mission
             new Mission(15f, 00, 00, 1, 00, 01, 01, 02, 00), // 28-Mission
             new Mission(15f, 00, 00, 1, 00, 01, 02, 02, 00), // 29-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 02, 03, 00), // 30-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 02, 04, 00), // 31-Mission
             new Mission(15f, 00, 00, 0, 00, 00, 02, 05, 00), // 32-Mission
             new Mission(15f, 00, 00, 0, 01, 00, 03, 04, 00), // 33-Mission
             new Mission(15f, 00, 00, 0, 00, 00, 02, 05, 00), // 34-Mission
             new Mission(15f, 00, 00, 0, 01, 01, 02, 04, 00), // 35-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 02, 06, 00), // 36-Mission
             new Mission(15f, 00, 00, 0, 00, 00, 03, 06, 00), // 37-Mission
             new Mission(15f, 00, 00, 0, 01, 00, 03, 05, 00), // 38-Mission
             new Mission(15f, 00, 00, 0, 00, 00, 04, 06, 00), // 39-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 03, 04, 01), // 40-Mission
             new Mission(15f, 00, 00, 0, 00, 01, 03, 06, 00), // 41-Mission
             new Mission(15f, 00, 00, 0, 00, 00, 03, 05, 01), // 42-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 03, 06, 00), // 43-Mission
             new Mission(15f, 00, 00, 0, 00, 01, 01, 06, 01), // 44-Mission
             new Mission(15f, 00, 00, 0, 01, 01, 01, 07, 00), // 45-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 01, 09, 02), // 46-Mission
         },
         new Mission[]
         {
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 47-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 48-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 49-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 50-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 51-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 52-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 53-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 54-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 55-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 56-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 57-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 58-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 59-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 60-Mission
             new Mission(15f, 01, 00, 0, 00, 00, 00, 00, 00), // 61-Mission
             new Mission(12f, 00, 00, 0, 00, 00, 00, 00, 00) // 62-Mission
         },
         new Mission[]
         {
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 63-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 64-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 65-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 66-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 67-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 68-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 69-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 70-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 71-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 72-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 73-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 74-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 75-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 76-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 77-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 78-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00), // 79-Mission
             new Mission(15f, 00, 01, 0, 00, 00, 00, 00, 00) // 80-Mission
         },
         new Mission[]
         {
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 81-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 82-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 83-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 84-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 85-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 86-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 87-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 88-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 89-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 90-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 91-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 92-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 93-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 94-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 95-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 96-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 97-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00), // 98-Mission
             new Mission(15f, 00, 00, 1, 00, 00, 00, 00, 00) // 99-Mission
         },
         new Mission[]
         {
             new Mission(15f, 00, 00, 0, 01, 00, 00, 00, 00), // 100-Mission
             new Mission(15f, 00, 00, 0, 01, 00, 00, 00, 00), // 101-Mission
             new Mission(15f, 00, 00, 0, 01, 00, 00, 00, 00), // 102-Mission
             new Mission(15f, 00, 00, 0, 01, 00, 00, 00, 00), // 103-Mission
         }
     };

    /// <summary>
    /// Maps the seven named Biome values to outer positions 0 through 6 in the order of the cases.
    /// Any other value, including an undefined integer cast to Biome, falls to default and returns
    /// null.
    /// </summary>
    private Mission[] GetMissionsPrivate(Biome b)
    {
        switch (b)
        {
            case Biome.EpisodeI: return mission[0];
            case Biome.EpisodeII: return mission[1];
            case Biome.EpisodeIII: return mission[2];
            case Biome.Easy: return mission[3];
            case Biome.Normal: return mission[4];
            case Biome.Hard: return mission[5];
            case Biome.Extreme: return mission[6];
            default: return null;
        }
    }


    /// <summary>
    /// The null-coalescing assignment creates the instance on first read and returns the stored one
    /// afterwards, so the mission table is allocated once and kept in the static field for the rest
    /// of the run.
    /// </summary>
    private static ManagerScript Instance => _Instance ?? (_Instance = Init());
    /// <summary>
    /// Only constructs the object; all table data comes from the mission field's initializer, which
    /// runs during this construction.
    /// </summary>
    private static ManagerScript Init()
    {
        return new ManagerScript();
    }

}
