/// <summary>
/// The kinds of thrown object; each plays its own sound when a note changes stage.
/// </summary>
public class BigObjectData
{
    public enum GOTypeEnum { BigObject, DIAMOND_Gem, Grenade, RedBlood }
}
