// The game's play modes: record (distance run) and arcade (each jump spends health).
public enum EGameType
{
    eRecord,
    eArcade,
}
