/*
 * Each test drives the plug-in's pup update hook through the stubs. A test builds a holder with a
 * slugpup in its grasp, sets the options, calls the pup's Update and checks whether a food pip
 * moved from holder to pup. The plug-in is enabled once, in a static field. The constructor sets
 * extra food off, permission on and cool-down 0 before each test so that settings don't carry
 * over. The defaults are read before any reset, so one test can still check them.
 */
using System.Linq;
using System.Threading;
using LeechPups;
using Menu.Remix.MixedUI;
using Xunit;

public class LeechPupsTests
{
    // The hooks are static, so the plug-in is enabled once for the whole run, as the host does.
    private static readonly OptionsMenu page = Enable();
    private static readonly (bool, bool, int) defaults = (page.extra_food.Value, page.permission.Value, page.cool_down.Value);

    private static OptionsMenu Enable()
    {
        new LeechPupsMain().OnEnable();
        new RainWorld().OnModsInit();
        return (OptionsMenu)MachineConnector.GetRegisteredOI(LeechPupsMain.PLUGIN_GUID);
    }

    public LeechPupsTests()
    {
        page.extra_food.Value = false;
        page.permission.Value = true;
        page.cool_down.Value = 0;
    }

    /// <summary>
    /// The holder asks by holding down and jump and needs 4 pips to hibernate. The pup holds at
    /// most 3 pips and has the holder as its first grasp.
    /// </summary>
    private static (Player, Player) Held(int holderFood, int pupFood)
    {
        Player holder = new Player();
        holder.playerState.foodInStomach = holderFood;
        holder.slugcatStats.foodToHibernate = 4;
        holder.input[0] = new Player.InputPackage { y = -1, jmp = true };
        Player pup = new Player { isSlugpup = true, MaxFoodInStomach = 3 };
        pup.playerState.foodInStomach = pupFood;
        pup.grabbedBy.Add(new Creature.Grasp { grabber = holder });
        return (holder, pup);
    }

    /// <summary>
    /// Any change in either food count after one pup update counts as a feed.
    /// </summary>
    private static bool Fed(Player holder, Player pup)
    {
        (int, int) before = (holder.playerState.foodInStomach, pup.playerState.foodInStomach);
        pup.Update(false);
        return before != (holder.playerState.foodInStomach, pup.playerState.foodInStomach);
    }

    [Fact]
    public void ConfigPage_HasControlsOnTheThreeSettings()
    {
        page.Initialize();
        OpTab tab = Assert.Single(page.Tabs);
        Assert.Equal("Options", ((OpLabel)tab.items[0]).text);
        Assert.Equal(new[] { page.extra_food, page.permission }, tab.items.OfType<OpCheckBox>().Select(box => box.cfg));
        OpSlider slider = Assert.Single(tab.items.OfType<OpSlider>());
        Assert.Same(page.cool_down, slider.cfg);
        Assert.Equal((1, 20), (slider.min, slider.max));
        Assert.Equal((false, true, 1), defaults);
    }

    [Fact]
    public void HeldPup_TakesOnePipFromItsHolderAndLikesItMore()
    {
        (Player holder, Player pup) = Held(5, 0);
        pup.Update(false);
        Assert.Equal((4, 1), (holder.playerState.foodInStomach, pup.playerState.foodInStomach));
        SocialMemory.Relationship relationship = pup.State.socialMemory.GetOrInitiateRelationship(holder.abstractCreature.ID);
        Assert.Equal((1f, 1f), (relationship.like, relationship.tempLike));
    }

    /// <summary>
    /// Only down (y of -1) together with jump counts as asking. With permission off, the pup feeds
    /// whatever the holder's input is.
    /// </summary>
    [Theory]
    [InlineData(-1, false, true, false)]
    [InlineData(0, true, true, false)]
    [InlineData(0, false, false, true)]
    public void Permission_NeedsDownAndJumpTogetherUnlessOff(int y, bool jmp, bool permission, bool fed)
    {
        page.permission.Value = permission;
        (Player holder, Player pup) = Held(5, 0);
        holder.input[0] = new Player.InputPackage { y = y, jmp = jmp };
        Assert.Equal(fed, Fed(holder, pup));
    }

    /// <summary>
    /// With extra food on, the holder keeps its 4 hibernation pips, so 5 can give one and 4 can't.
    /// With it off, any pip will do. A pup already at 3 of 3 takes nothing.
    /// </summary>
    [Theory]
    [InlineData(true, 5, 0, true)]
    [InlineData(true, 4, 0, false)]
    [InlineData(false, 1, 0, true)]
    [InlineData(false, 0, 0, false)]
    [InlineData(false, 5, 3, false)]
    public void Food_HolderNeedsAPipOrExtraPipAndPupNeedsRoom(bool extraFood, int holderFood, int pupFood, bool fed)
    {
        page.extra_food.Value = extraFood;
        (Player holder, Player pup) = Held(holderFood, pupFood);
        Assert.Equal(fed, Fed(holder, pup));
    }

    [Fact]
    public void Holder_MustBeAPlayerFirstHoldingAConsciousPup()
    {
        (Player holder, Player pup) = Held(5, 0);
        // A creature's grasp put first blocks feeding, even though the player's grasp is still
        // second in the list.
        pup.grabbedBy.Insert(0, new Creature.Grasp { grabber = new Creature() });
        Assert.False(Fed(holder, pup));
        pup.grabbedBy.Clear();
        Assert.False(Fed(holder, pup));
        (holder, pup) = Held(5, 0);
        pup.Consious = false;
        Assert.False(Fed(holder, pup));
        (holder, pup) = Held(5, 0);
        pup.isSlugpup = false;
        Assert.False(Fed(holder, pup));
    }

    [Fact]
    public void CoolDown_FollowsFirstSightAndEachFeedButNotARefusal()
    {
        // With a 1 s cool-down, the first update only starts the wait, and at 0.5 s it is still
        // too early. After 1.1 s, an unconscious pup is refused without restarting the wait, so
        // the next conscious update feeds and starts a new wait, which blocks the call right after
        // it.
        page.cool_down.Value = 1;
        (Player holder, Player pup) = Held(5, 0);
        Assert.False(Fed(holder, pup));
        Thread.Sleep(500);
        Assert.False(Fed(holder, pup));
        Thread.Sleep(600);
        pup.Consious = false;
        Assert.False(Fed(holder, pup));
        pup.Consious = true;
        Assert.True(Fed(holder, pup));
        Assert.False(Fed(holder, pup));
    }
}
