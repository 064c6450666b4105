/*
 * Holds the saved high-score lists for the four minigames in static lists and draws them as four
 * columns. LoadScores fills each list from the location at the same position in LocationLists:
 * beer, toy, food, race. The HasLoadedScores flag means this happens only once. DrawHighScores
 * reads the lists directly, so LoadScores must run first, or the lists are still null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    public static class HighScoreDisplay
    {
        public static Vector2 HighScoreStartPosition = new Vector2(300, 100);

        /// <summary>
        /// Setting this back to false makes the next LoadScores build fresh lists and read storage
        /// again.
        /// </summary>
        public static bool HasLoadedScores = false;
        public static List<int> BeerScoreList;
        public static List<int> ToyScoreList;
        public static List<int> FoodScoreList;
        public static List<int> RaceScoreList;
        public static List<string> LocationLists = new List<string>
        {
            Global.beer_score,
            Global.toy_score,
            Global.food_score,
            Global.race_score
        };


        public static void LoadScores()
        {
            if (!HasLoadedScores)
            {
                // New lists are created before loading, so a reload does not add to entries left
                // from earlier loads.
                BeerScoreList = new List<int>();
                ToyScoreList = new List<int>();
                FoodScoreList = new List<int>();
                RaceScoreList = new List<int>();

                GameAssets.LoadHighScores(LocationLists[0], BeerScoreList);
                GameAssets.LoadHighScores(LocationLists[1], ToyScoreList);
                GameAssets.LoadHighScores(LocationLists[2], FoodScoreList);
                GameAssets.LoadHighScores(LocationLists[3], RaceScoreList);

                HasLoadedScores = true;
            }
        }

        public static void DrawHighScores(SpriteBatch spriteBatch)
        {
            // The panel is drawn 10 px left of and 5 px above the columns, at 80% opacity from
            // multiplying the color.
            spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), HighScoreStartPosition + new Vector2(-10, -5), Color.White * 0.8f);

            // Columns start at (300, 100) and are 150 px apart, so headers sit at x = 300, 450,
            // 600 and 750. Rows are 30 px apart.
            int distanceToDraw = 150;
            int heightToDraw = 30;
            Vector2 beerScorePosition = HighScoreStartPosition;
            Vector2 toyScorePosition = beerScorePosition + new Vector2(distanceToDraw, 0);
            Vector2 foodScorePosition = toyScorePosition + new Vector2(distanceToDraw, 0);
            Vector2 raceScorePosition = foodScorePosition + new Vector2(distanceToDraw, 0);
            spriteBatch.DrawString(GameAssets.indicatorFont, "ELF-TENDER", beerScorePosition, Color.White);
            spriteBatch.DrawString(GameAssets.indicatorFont, "ELF-BAGGER", toyScorePosition, Color.White);
            spriteBatch.DrawString(GameAssets.indicatorFont, "ELF-FEEDER", foodScorePosition, Color.White);
            spriteBatch.DrawString(GameAssets.indicatorFont, "ELF-CATCHER", raceScorePosition, Color.White);

            for (int i = 0; i < BeerScoreList.Count; i++)
            {
                // Entry i is labelled rank i + 1 and drawn i + 1 rows below the header. For
                // example, the third beer score is at y = 100 + 3 × 30 = 190.
                spriteBatch.DrawString(GameAssets.indicatorFont, "#" + (i+1).ToString() + "   " + BeerScoreList[i],
                    beerScorePosition + new Vector2(0, (i + 1) * heightToDraw), Color.White);
            }

            for (int i = 0; i < ToyScoreList.Count; i++)
            {
                spriteBatch.DrawString(GameAssets.indicatorFont, "#" + (i + 1).ToString() + "   " + ToyScoreList[i],
                    toyScorePosition + new Vector2(0, (i + 1) * heightToDraw), Color.White);
            }

            for (int i = 0; i < FoodScoreList.Count; i++)
            {
                spriteBatch.DrawString(GameAssets.indicatorFont, "#" + (i + 1).ToString() + "   " + FoodScoreList[i],
                    foodScorePosition + new Vector2(0, (i + 1) * heightToDraw), Color.White);
            }

            for (int i = 0; i < RaceScoreList.Count; i++)
            {
                spriteBatch.DrawString(GameAssets.indicatorFont, "#" + (i + 1).ToString() + "   " + RaceScoreList[i],
                    raceScorePosition + new Vector2(0, (i + 1) * heightToDraw), Color.White);
            }
        }
    }
}
