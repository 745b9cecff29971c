/*
 * Enables the plug-in and runs mod init so that its hooks and options page get registered. It then
 * prints each control on the page's first tab. Last, it runs four seconds of frames in which a
 * player holds a slugpup, printing a line only when the input, either food count or the pup's like
 * for the player changes.
 */
using System;
using System.Threading;
using LeechPups;
using Menu.Remix.MixedUI;

new LeechPupsMain().OnEnable();
new RainWorld().OnModsInit();

OptionInterface page = MachineConnector.GetRegisteredOI(LeechPupsMain.PLUGIN_GUID);
page.Initialize();
foreach (UIelement element in page.Tabs[0].items)
{
    Console.WriteLine(element switch
    {
        OpLabel label => "label: " + label.text,
        OpCheckBox box => "checkbox: " + box.cfg.Value,
        OpSlider slider => $"slider: {slider.cfg.Value} ({slider.min} to {slider.max})",
        _ => element.ToString()
    });
}

Player player = new Player();
player.playerState.foodInStomach = 5;
Player pup = new Player { isSlugpup = true, MaxFoodInStomach = 3 };
// Grabbing the pup makes the player its holder, the one the feeding hook takes food from.
pup.grabbedBy.Add(new Creature.Grasp { grabber = player });
SocialMemory.Relationship relationship = pup.State.socialMemory.GetOrInitiateRelationship(player.abstractCreature.ID);
string last = "";
// One second with no input, then three with down and jump held, at 40 frames a second.
for (int frame = 0; frame < 160; frame++)
{
    bool held = frame >= 40;
    player.input[0] = new Player.InputPackage { y = held ? -1 : 0, jmp = held };
    player.Update(true);
    pup.Update(true);
    string state = $"down+jump {held}: player food {player.playerState.foodInStomach}, pup food {pup.playerState.foodInStomach}, pup's like {relationship.like}";
    if (state != last)
    {
        Console.WriteLine($"{frame / 40.0:0.00}s {state}");
        last = state;
    }
    // Sleeping 25 ms a frame makes the 160 frames last about four real seconds, so a cool-down
    // measured in seconds between feeds can run out during the loop.
    Thread.Sleep(25);
}
