// Stand-in for the game's own classes that the plug-in uses: mod init, and players and other
// creatures with their food, input, grasps and social memory. The game itself is not rebuilt:
// its own steps are empty, and only the hooks run.
using System;
using System.Collections.Generic;

/// <summary>
/// Player.Update and RainWorld.OnModsInit only invoke any attached hook and pass an empty step as
/// orig, so calling orig runs none of the game's own update or init, unlike the game.
/// </summary>
public class RainWorld
{
    public void OnModsInit()
    {
        On.RainWorld.OnModsInit?.Invoke(self => { }, this);
    }
}

public class AbstractCreature
{
    private static int count;
    public int ID = count++;
}

public class Creature
{
    public bool Consious = true;
    public AbstractCreature abstractCreature = new AbstractCreature();
    public List<Grasp> grabbedBy = new List<Grasp>();

    public class Grasp
    {
        public Creature grabber;
    }
}

public class Player : Creature
{
    public bool isSlugpup;
    public int MaxFoodInStomach;
    public PlayerState playerState = new PlayerState();
    public SlugcatStats slugcatStats = new SlugcatStats();
    public InputPackage[] input = new InputPackage[1];

    public PlayerState State => playerState;

    public void AddFood(int add)
    {
        playerState.foodInStomach = Math.Min(playerState.foodInStomach + add, MaxFoodInStomach);
    }

    public void SubtractFood(int sub)
    {
        playerState.foodInStomach = Math.Max(playerState.foodInStomach - sub, 0);
    }

    public void Update(bool eu)
    {
        On.Player.Update?.Invoke((self, e) => { }, this, eu);
    }

    public struct InputPackage
    {
        public int y;
        public bool jmp;
    }
}

public class PlayerState
{
    public int foodInStomach;
    public SocialMemory socialMemory = new SocialMemory();
}

public class SlugcatStats
{
    public int foodToHibernate;
}

public class SocialMemory
{
    private readonly Dictionary<int, Relationship> relationships = new Dictionary<int, Relationship>();

    public Relationship GetOrInitiateRelationship(int id)
    {
        if (!relationships.TryGetValue(id, out Relationship relationship))
        {
            relationship = new Relationship();
            relationships[id] = relationship;
        }
        return relationship;
    }

    public class Relationship
    {
        public float like;
        public float tempLike;

        public void InfluenceLike(float amount)
        {
            like += amount;
        }

        public void InfluenceTempLike(float amount)
        {
            tempLike += amount;
        }
    }
}
