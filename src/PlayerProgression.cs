/*
 * Holds the player's progression in static state: lists of episodes, vehicles and character parts,
 * plus packet count, stats, long-jump record and a user id. Init builds the full base catalog
 * first and then overlays saved records matched by id. Catalog items absent from the save keep
 * their defaults, and saved items with no catalog match are dropped. Init also subscribes
 * SaveProgression to GameEvents.OnUpdateProgression; that handler records the last run's distance
 * and writes everything back through BellariaUtils.SaveBOBPlayerData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerProgression {
    public static bool Initialized { get; private set; }
    public static Stats Statsit { get; set; }
    public static int PacketCount { get; set; }
    public static float LongJumpRecord { get; set; }

    // ID used in save purposes to identify user
    public static string UserId { get; private set; }
    public static DateTime LastPacketSession = DateTime.MinValue;

    public static List<Episode> Episodes { get; private set; }
    public static List<Vehicle> Vehicles { get; private set; }
    public static List<CharacterPart> CharacterParts { get; private set; }


    public static void Init(SerializablePlayerData data) {
        Vehicles        = CreateBaseVehicles();
        Episodes        = CreateBaseEpisodes();
        CharacterParts  = CreateBaseCharacterParts();

        // Reset before the data check so that a new player starts with zero packets.
        PacketCount = 0;

        if (data != null) {
            // Init here all serilized variables that should be saved
            LastPacketSession  = new DateTime(data.LastPacketSession);

            if (data.Episodes != null) {
                foreach (SerializableEpisode ep in data.Episodes) {
                    // A saved entry whose id matches no base episode is skipped.
                    Episode baseEpisode = Episodes.Where(x => x.Code == ep.EpisodeId).FirstOrDefault();
                    if (baseEpisode != null) baseEpisode.Load(ep);
                }
            }

            if (data.Vehicles != null) {
                foreach (SerializableVehicle vehicle in data.Vehicles) {
                    Vehicle baseVehicle = Vehicles.Where(x => x.GetID() == vehicle.VehicleId).FirstOrDefault();
                    if (baseVehicle != null) baseVehicle.Load(vehicle);
                }
            }

            if (data.CharacterParts != null) {
                foreach (SerializableCharacterPart part in data.CharacterParts) {
                    // Parts are matched on type and index together, since each type numbers its
                    // indices from 0.
                    CharacterPart basePart = CharacterParts.Where(x => x.Index == part.Index && x.CharacterPartType == part.CharacterPartType).FirstOrDefault();
                    if (basePart != null) basePart.Load(part);
                }
            }

            PacketCount     = data.PacketCount;
            Statsit         = data.Statsit;
            LongJumpRecord  = data.LongJumpRecord;


            // An empty saved id falls through to the GUID generation below, so UserId is never
            // empty after Init.
            if (!string.IsNullOrEmpty(data.UserId)) {
                UserId = data.UserId;
            }

        } else {
            Statsit     = new Stats();
        }


        if (string.IsNullOrEmpty(UserId)) {
            UserId = System.Guid.NewGuid().ToString();
        }

        // Each call to Init adds one more subscription.
        GameEvents.OnUpdateProgression += SaveProgression;
        Initialized = true;
    }

    /// <summary>
    /// Replaces the in-memory lists with fully unlocked copies and saves them. Vehicles get level
    /// 50 and 30 packets, episodes get fixed scores, and all parts are owned. Scalar fields such as
    /// PacketCount and UserId stay as they are.
    /// </summary>
    public static void UnlockAll() {
        SerializablePlayerData data = new SerializablePlayerData();

        Vehicles        = CreateBaseVehicles();
        Episodes        = CreateBaseEpisodes();
        CharacterParts  = CreateBaseCharacterParts();

        foreach(Vehicle v in Vehicles) {
            v.Bought = true;
            v.PacketCount = 30;
            v.Level = 50;
        }

        foreach(Episode e in Episodes) {
            e.Bought = true;
            e.PacketCount = 50;
            e.TotalScore = 50000;
            e.BestScore = 1000;
        }

        foreach(CharacterPart part in CharacterParts) {
            part.Owned = true;
        }

        BellariaUtils.SaveBOBPlayerData(data);
    }

    /// <summary>
    /// BestScore keeps the largest distance, truncated to int, so 523.7 m against a best of 500
    /// gives 523. TotalScore grows by the bonus-inclusive distance on every call. Both write to
    /// GameInfo.SelectedEpisode, so the selection must still be the episode just played.
    /// </summary>
    private static void SaveProgression() {
        if (CarInfo.metersTravelled > GameInfo.SelectedEpisode.BestScore) {
            GameInfo.SelectedEpisode.BestScore = (int) CarInfo.metersTravelled;
        }

        GameInfo.SelectedEpisode.TotalScore += (int) CarInfo.metersTravelledForEpisodeWithBonuses;
        BellariaUtils.SaveBOBPlayerData();
    }

    // Base cars

    public static List<Vehicle> CreateBaseVehicles() {
        // Order matters: GameInfo.SetVehicle indexes this list, and it follows Enums.Vehicle First
        // to Fourth as CreateVehicle maps them.
        List<Vehicle> result = new List<Vehicle>();

        InterceptorOneCar interceptor = new InterceptorOneCar();
        result.Add(interceptor);

        MonsterTruckOneCar monster = new MonsterTruckOneCar();
        result.Add(monster);

        SportscarOneCar sports = new SportscarOneCar();
        result.Add(sports);

        RallycarOneCar rally = new RallycarOneCar();
        result.Add(rally);

        return result;
    }

    public static List<Episode> CreateBaseEpisodes() {
        // GameInfo.SetEpisode indexes this list in the order CityOne, CanyonOne, WinterOne.
        List<Episode> result = new List<Episode>();

        CityOne first = new CityOne();
        result.Add(first);

        CanyonOne second = new CanyonOne();
        result.Add(second);

        WinterOne third = new WinterOne();
        result.Add(third);

        return result;
    }

    public static Episode GetRandomEpisode() {
        // Only Available episodes are candidates. With none, Random.Range(0, 0) returns 0 and
        // indexing the empty list throws ArgumentOutOfRangeException.
        List<Episode> result = Episodes.Where(x => x.Available).ToList();

        return result[UnityEngine.Random.Range(0, result.Count)];
    }

    public static Vehicle GetRandomVehicle() {
        List<Vehicle> result = Vehicles.Where(x =>x.Available).ToList();

        return result[UnityEngine.Random.Range(0, result.Count)];
    }

    /// <summary>
    /// Requires CharacterSettings.instance to exist. Creates one part per sprite of each type, with
    /// index 0 owned, so every type has a starting item.
    /// </summary>
    private static List<CharacterPart> CreateBaseCharacterParts() {
        List<CharacterPart> parts = new List<CharacterPart>();

        for (int i = 0; i < CharacterSettings.instance.HatSprites.Length; i++) {
            parts.Add(new CharacterPart {
                CharacterPartType = Enums.CharacterPartType.Hat,
                Index = i,
                Owned = (i == 0) ? true : false
            });
        }

        for (int i = 0; i < CharacterSettings.instance.HairSprites.Length; i++) {
            parts.Add(new CharacterPart {
                CharacterPartType = Enums.CharacterPartType.Hair,
                Index = i,
                Owned = (i == 0) ? true : false
            });
        }

        for (int i = 0; i < CharacterSettings.instance.FaceSprites.Length; i++) {
            parts.Add(new CharacterPart {
                CharacterPartType = Enums.CharacterPartType.Face,
                Index = i,
                Owned = (i == 0) ? true : false
            });
        }

        for (int i = 0; i < CharacterSettings.instance.BodySprites.Length; i++) {
            parts.Add(new CharacterPart {
                CharacterPartType = Enums.CharacterPartType.Body,
                Index = i,
                Owned = (i == 0) ? true : false
            });
        }

        for (int i = 0; i < CharacterSettings.instance.ClothesSprites.Length; i++) {
            parts.Add(new CharacterPart {
                CharacterPartType = Enums.CharacterPartType.Clothes,
                Index = i,
                Owned = (i == 0) ? true : false
            });
        }

        return parts;
    }
}
