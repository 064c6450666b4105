using System;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{   
    class Global
    {
        //constants
        public const int screenWidth = 1280;
        public const int screenHeight = 720;
        public const int topHUDOffset = 90; //the size of the top HUD (how much we push the game down)
        public static SaveDevice SaveDevice;
        public static String containerName = "XboxGameTemplate";
        public static String fliename = "shared_save.txt";
        public static String high_score = "Christmas_Elf_Highscore";
        public static String game_options = "Christmas_Elf_Game_Options";
        public static String game_song = "Christmas_Elf_Song";
    }
}
