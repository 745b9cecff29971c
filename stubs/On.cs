// Stand-in for the game's hook events (On.*): hooks are added with +=, and the game's method
// calls them with its own step as orig.
namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static hook_OnModsInit OnModsInit;
    }

    public static class Player
    {
        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static hook_Update Update;
    }
}
