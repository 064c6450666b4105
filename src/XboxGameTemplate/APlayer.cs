/*
 * Abstract base for players that holds the pad index, position, score and HUD start position, and
 * loads the HUD sprite and player-number indicator per instance. Update does nothing, so
 * subclasses supply behaviour; subclasses that still call base.Draw keep the number indicator
 * drawn above the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace XboxGameTemplate
{
    public abstract class APlayer
    {
        public PlayerIndex PadIndex;    // Player index (for multiplayer)
        public Vector2 Position;        

        public int Score;               // Player score
        public Texture2D PlayerHud = GameAssets.LoadSprite ("playerHud");

        public static Vector2 DefaultHudStartPosition = new Vector2(80, 80);

        public Vector2 HudStartPosition;    // Top left position where the player's hud shall start at

        Texture2D playerNumbIndicator = GameAssets.LoadSprite("playerNumb");
         public int playerNumb;   

        public  virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
           
            // The indicator sits directly above Position, so its top is Position.Y minus the
            // sprite height: Y 300 with a 20-pixel indicator gives 280.
            Vector2 positionNumbIndicator = new Vector2(Position.X, Position.Y - playerNumbIndicator.Height);
            // The number text is pushed 14 pixels right of the indicator's left edge and shares
            // its top.
            Vector2 positionNumbStr= new Vector2(positionNumbIndicator.X + 14, positionNumbIndicator.Y);
            spriteBatch.Draw(playerNumbIndicator, positionNumbIndicator, Color.White);
            spriteBatch.DrawString(GameAssets.indicatorFont, playerNumb.ToString(), positionNumbStr, Color.White);
        }

    

       
    }
}
