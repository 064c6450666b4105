/*
 * Holds a static save device plus the string keys and container name under which options and each
 * minigame's scores are saved.
 */
using EasyStorage;
using System.Xml.Serialization;

namespace XboxGameTemplate
{
    public class Global
    {
        /// <summary>
        /// Shared by all code that saves or loads; it is not assigned here.
        /// </summary>
        public static IAsyncSaveDevice SaveDevice;
        public Global(){ }
        
        //Used for ALL devices
        public static string game_options = "options";
        public static string beer_score = "beerScore";
        public static string toy_score = "toyScore";
        public static string race_score = "raceScore";
        public static string food_score = "foodScore";

        public static string containerName = "An Elfy Winter Save";
    }
}
