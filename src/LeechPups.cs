/*
 * Lets a slugpup held by a player in Rain World take food pips from that player. The constructor
 * builds the options once. OnEnable hooks mod initialization, which registers those options with
 * the config menu, and the player update, which reads them each frame. For each slugpup, the
 * update looks up a per-creature timestamp and waits out the cooldown. It then checks the holder,
 * the pup's stomach room, and the holder's food and input, moves one pip, and raises the pup's
 * liking for the holder.
 */
using BepInEx;
using System.Security.Permissions;
using UnityEngine;
using Menu.Remix.MixedUI;
using System;
using System.Runtime.CompilerServices;

// Allows access to private members
#pragma warning disable CS0618
[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]

namespace LeechPups
{

    /// <summary>
    /// Manages the plugin.
    /// </summary>
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    public class LeechPupsMain : BaseUnityPlugin
    {
        // The Plugin GUID should be a unique ID for this plugin, which is
        // human readable (as it is used in places like the config menu).
        public const string PLUGIN_GUID = "TM.LeechPups";
        public const string PLUGIN_NAME = "Leech Pups";
        public const string PLUGIN_VERSION = "1.1";
        /// <summary>
        /// Created in the constructor, so one instance is both registered at mod init and read by
        /// every update call.
        /// </summary>
        private readonly OptionsMenu options;
        public LeechPupsMain() : base()
        {
            options = new OptionsMenu(this);
        }
        public void OnEnable()
        {
            Logger.LogDebug($"Version {PLUGIN_VERSION} enabled");
            On.RainWorld.OnModsInit += Hook_OnModsInit;
            On.Player.Update += update_hook;
        }
        public void Hook_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            // The game's own initialization runs before the options are registered.
            orig(self);
            try
            {
                MachineConnector.SetRegisteredOI(PLUGIN_GUID, options);
            }
            catch (Exception exc)
            {
                // A failed registration is only logged; the update hook still reads this options
                // object.
                Logger.LogDebug("LeechPups Options Error: " + exc?.ToString());
            }
        }
        public void update_hook(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            if (self.isSlugpup)
            {
                // The first lookup stores the current tick, so a newly seen pup waits a full
                // cooldown before its first feed.
                TimeSinceFeed tsf = Tables.time_since_feed.GetOrCreateValue(self.abstractCreature);
                // The cooldown is in seconds and TickCount is in milliseconds. With cool_down 3
                // and a last feed at tick 8,500, the pup is skipped until the tick reaches 11,500.
                if (Environment.TickCount - tsf.get_time() < options.cool_down.Value * 1000)
                {
                    return;
                }
                // Only the first grabber is checked, and it must be a Player.
                if (self.Consious && self.grabbedBy.Count > 0 && self.grabbedBy[0].grabber is Player)
                {
                    Player pup_mom = self.grabbedBy[0].grabber as Player;
                    bool pup_has_space = self.playerState.foodInStomach < self.MaxFoodInStomach;
                    // With extra_food on, the holder must have a pip beyond the hibernation need,
                    // so foodToHibernate 7 requires at least 8. With it off, any pip is enough.
                    bool mom_has_food = (pup_mom.playerState.foodInStomach >= (pup_mom.slugcatStats.foodToHibernate + 1)) || (!options.extra_food.Value && pup_mom.playerState.foodInStomach > 0);
                    bool pup_input_y = pup_mom.input[0].y < 0;
                    // Permission means the holder is pressing down and jump in the latest input.
                    // Turning the option off always grants it.
                    bool have_jump_permission = (pup_input_y && pup_mom.input[0].jmp) || (!options.permission.Value);
                    if (have_jump_permission && pup_has_space && mom_has_food)
                    {
                        // The timestamp is reset with each transfer, so the next pip waits a full
                        // cooldown.
                        tsf.update_time();
                        pup_mom.SubtractFood(1);
                        self.AddFood(1);
                        // Each pip fed raises both the lasting and the temporary liking of the pup
                        // for the holder.
                        SocialMemory.Relationship pup_data = self.State.socialMemory.GetOrInitiateRelationship(pup_mom.abstractCreature.ID);
                        pup_data.InfluenceLike(1.0f);
                        pup_data.InfluenceTempLike(1.0f);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Options tab for the config menu. Stores values, initializes the menu, and creates labels for the display elements.
    /// </summary>
    public class OptionsMenu : OptionInterface
    {
        public readonly Configurable<bool> extra_food;
        public readonly Configurable<bool> permission;
        public readonly Configurable<int> cool_down;
        public OptionsMenu(LeechPupsMain plugin)
        {
            // Defaults: extra pips not required, permission required, and a one-second cooldown.
            extra_food = this.config.Bind("extra_food", false);
            permission = this.config.Bind("permission", true);
            cool_down = this.config.Bind("cool_down", 1);
        }
        public override void Initialize()
        {
            // The slider keeps the cooldown between 1 and 20 seconds, the unit the update hook
            // multiplies by 1000.
            OpSlider cool_down_slider = new OpSlider(cool_down, new Vector2(10f, 370f), 320, false)
            {
                max = 20,
                min = 1,
                description = "Cool down before a pup can steal another food pip. Most noticeable when when pups don't need permission."
            };
            OpTab options_tab = new OpTab(this, "Options");
            Tabs = new OpTab[]
            {
                options_tab
            };
            UIelement[] options = new UIelement[]
            {
                new OpLabel(new Vector2(10f, 550f), new Vector2(150f, 30f), "Options", true),
                new OpLabel(new Vector2(50f, 500f), new Vector2(200f, 30.0f), "Only allow pups to feed when the player has extra food pips", false),
                new OpCheckBox(extra_food, new Vector2(10f, 500f)),
                new OpLabel(new Vector2(50f, 450f), new Vector2(200f, 30.0f), "Only allow pups to feed when the player gives permission (press down and jump while holding pup)", false),
                new OpCheckBox(permission, new Vector2(10f, 450f)),
                new OpLabel(new Vector2(10f, 400f), new Vector2(200f, 30.0f), "Cool down before a pup can steal another food pip:", false),
                cool_down_slider,
            };
            options_tab.AddItems(options);
        }
    }

    /// <summary>
    /// The table holds its keys weakly, so an entry does not keep its creature alive.
    /// </summary>
    public class Tables
    {
        /// <summary>
        /// Keeps track of when each creature was last fed.
        /// </summary>
        public static ConditionalWeakTable<AbstractCreature, TimeSinceFeed> time_since_feed = new ConditionalWeakTable<AbstractCreature, TimeSinceFeed>();
    }

    /// <summary>
    /// Holds the Environment.TickCount of the last feed, or of its own creation if there has been
    /// no feed yet.
    /// </summary>
    public class TimeSinceFeed
    {
        private int time;
        public TimeSinceFeed()
        {
            this.time = Environment.TickCount;
        }
        public void update_time()
        {
            this.time = Environment.TickCount;
        }
        public int get_time()
        {
            return this.time;
        }
    }
}
