// Shared game constants. ItemType values 0..3 match TrainingManager's item weights.
public class GameInfo
{
    public enum ItemType
    {
        Gold1 = 0,
        Gold3 = 1,
        Gold5 = 2,
        Meat = 3,
    }
}
