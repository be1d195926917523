/*
 * Draws a random reward packet from the player's progression and applies a drawn packet back to
 * it. RandomizePacket picks a packet type at random, and RandomizeChild builds a matching packet
 * from what the player still lacks, restarting the whole draw when a category has nothing left to
 * give. UpdateProgression finds the matching entry in PlayerProgression and bumps its packet
 * count, its level or its ownership through setters that notify listeners. The integer
 * Random.Range used here excludes its upper bound.
 */
using System.Linq;
using UnityEngine;

public class PacketManager
{
    public Packet RandomizePacket()
    {
        // Each name in Enums.PacketType is equally likely. With three names, for example, the
        // index is 0, 1 or 2, which is then cast to the enum.
        Enums.PacketType type = (Enums.PacketType) Random.Range(0, System.Enum.GetNames(typeof (Enums.PacketType)).Length);
        return RandomizeChild(type);
    }

    private Packet RandomizeChild(Enums.PacketType type)
    {
        switch (type)
        {
            case Enums.PacketType.Character:
                // Only parts not yet owned can be drawn, so a packet never repeats a part the
                // player already has.
                var notOwnedCharacters = PlayerProgression.CharacterParts.Where(x => x.Owned == false).ToList();
                if (notOwnedCharacters.Count > 0)
                {
                    var randomizeCharacter = notOwnedCharacters[Random.Range(0, notOwnedCharacters.Count)];
                    return new CharacterPacket()
                    {
                        CharacterPartType = randomizeCharacter.CharacterPartType,
                        Index = randomizeCharacter.Index
                    };
                }
                else
                {
                    // When every part is owned, the whole draw restarts, including the choice of
                    // type, so a draw can take several tries.
                    return RandomizePacket();
                }
            case Enums.PacketType.Episode:
                // Locked episodes are those whose Available is false, meaning they are neither
                // bought nor at their packet threshold.
                var episodeBlocked = PlayerProgression.Episodes.Where(x => x.Available == false).Select(x => x.Code).ToList();
                if (episodeBlocked.Count > 0)
                {
                    var randEpisode = episodeBlocked[Random.Range(0, episodeBlocked.Count)];
                    return new EpisodePacket()
                    {
                        EpisodeCode = randEpisode
                    };
                }
                else
                {
                    return RandomizePacket();
                }
            case Enums.PacketType.Car:
                Enums.CarPacketType carPacketType;
                // With no locked cars a key would have no target, so only an upgrade (CarUpdate)
                // is offered.
                var lockedCars = PlayerProgression.Vehicles.Count(x => x.Available == false);
                if (lockedCars == 0)
                {
                    carPacketType = Enums.CarPacketType.CarUpdate;
                }
                else
                {
                    carPacketType = (Enums.CarPacketType) Random.Range(0, System.Enum.GetNames(typeof (Enums.CarPacketType)).Length);
                }
                CarPacket carPacket = null;                        
                if (carPacketType == Enums.CarPacketType.CarUpdate)
                {
                    // Upgrades go to a random car that is already available.
                    var carUnlocked = PlayerProgression.Vehicles.Where(x => x.Available).Select(x => x.GetID()).ToList();
                    var car = carUnlocked[Random.Range(0, carUnlocked.Count)];
                    carPacket = new CarPacket()
                    {
                        VehicleCode = car,
                        PacketCode = Enums.CarPacketType.CarUpdate
                    };
                }else if(carPacketType == Enums.CarPacketType.CarKey){
                    var carBlocked = PlayerProgression.Vehicles.Where(x => x.Available == false).Select(x => x.GetID()).ToList();
                
                    if (carBlocked.Count > 0)
                    {
                        var randCar = carBlocked[Random.Range(0, carBlocked.Count)];
                        carPacket = new CarPacket()
                        {
                            VehicleCode = randCar,
                            PacketCode = Enums.CarPacketType.CarKey
                        };
                    }
                    else
                    {
                        return RandomizePacket();
                    }
                }              
                return carPacket;
            default:
                // Any other packet type yields an empty CharacterPacket with the default part type
                // and index.
                return new CharacterPacket();
        }
    }

    /// <summary>
    /// Each branch takes the first matching entry and changes it through its setter, so
    /// OnStatsUpdated listeners are notified. The entry must exist, because FirstOrDefault gives
    /// null otherwise.
    /// </summary>
    public void UpdateProgression(Packet packet)
    {
        if (packet is CarPacket)
        {
            CarPacket car = packet as CarPacket;
            if (car.PacketCode == Enums.CarPacketType.CarKey)
            {

                PlayerProgression.Vehicles.Where(x => x.GetID() == car.VehicleCode).FirstOrDefault().PacketCount++;
            }
            else if (car.PacketCode == Enums.CarPacketType.CarUpdate)
            {
                // Vehicle.Level ignores values at or above VEHICLE_MAX_LEVEL, so an upgrade on a
                // maxed car changes nothing.
                PlayerProgression.Vehicles.Where(x => x.GetID() == car.VehicleCode).FirstOrDefault().Level++;
            }
        }
        else if (packet is EpisodePacket)
        {
            EpisodePacket episode = packet as EpisodePacket;
            // Only these three episode codes are counted; a packet for any other code leaves
            // progression unchanged.
            switch (episode.EpisodeCode)
            {
                case Enums.Episode.CanyonOne:
                    PlayerProgression.Episodes.Where(x => x.Code == Enums.Episode.CanyonOne).FirstOrDefault().PacketCount++;
                    break;
                case Enums.Episode.WinterOne:
                      PlayerProgression.Episodes.Where(x => x.Code == Enums.Episode.WinterOne).FirstOrDefault().PacketCount++;
                    break;
                case Enums.Episode.CityOne:
                      PlayerProgression.Episodes.Where(x => x.Code == Enums.Episode.CityOne).FirstOrDefault().PacketCount++;
                    break;
            }
        }
        else if (packet is CharacterPacket)
        {
            CharacterPacket character = packet as CharacterPacket;
            PlayerProgression.CharacterParts.Where(x => x.CharacterPartType == character.CharacterPartType && x.Index == character.Index).FirstOrDefault().Owned = true;
        }
    }


}
