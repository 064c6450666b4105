/*
 * Menu button that shows text, an image, or an image with centred text, depending on which
 * constructor built it. Each constructor records a start position and a selected position 20
 * pixels to the right. Update sets the colour to yellow and moves the button to the selected
 * position while isHighlighted is set, or white and the start position otherwise. Draw renders
 * according to the stored button type. ButtonColor keeps its default value until the first Update,
 * so Update should run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XboxGameTemplate
{
    public class Button
    {
        //fields of a Button class
        //--------------------------------

        public string title;
        public Vector2 position;
        public Vector2 startPosition;
        
        public Vector2 selectedPosition;
        public Rectangle rect;
        public Texture2D sprite;
        private int buttonType;
        public bool isSelected;
        public bool isHighlighted;
        private SpriteFont myfont;
        private Color ButtonColor;
        public float alpha = 1.0f;

        
       
        // Constructor for Text Button
        public Button(string title, Vector2 position)
        {
            this.title = title;
            this.position = position;
            startPosition = this.position;
            // Highlight offset: a button starting at (100, 200) is drawn at (120, 200) while
            // highlighted.
            selectedPosition = startPosition + new Vector2(20, 0);
            
            buttonType = 0; // text button
            myfont = Game1.game.Content.Load<SpriteFont>("Fonts/Menu/font1");
            Vector2 textsize = myfont.MeasureString(title);

            // The hit rectangle is built once from the start position and text size and is not
            // moved when highlighting shifts the drawn position.
            rect = new Rectangle((int)position.X, (int)position.Y, (int)textsize.X, (int)textsize.Y); //Sets rectangle for mouse pointer collision

        }

        // Constructor for Image and Text Button
        public Button(string title, Texture2D sp, Vector2 pos)
        {
            sprite = sp;
            buttonType = 2; // spritefont and image button
            position = pos;
            startPosition = position;
            selectedPosition = startPosition + new Vector2(20, 0);
            this.title = title;

            myfont = Game1.game.Content.Load<SpriteFont>("Fonts/Menu/font1");

            // The hit area is only the sprite's size; the title is drawn centred inside it rather
            // than widening it.
            rect = new Rectangle((int)position.X, (int)position.Y, sprite.Width, sprite.Height); 

        }

       // Constructor for Image Button
        public Button(Texture2D sprite, Vector2 position)
        {
            this.sprite = sprite;
            this.position = position;
            startPosition = this.position;
            selectedPosition = startPosition + new Vector2(20, 0);
         
            buttonType = 1; //  image button
            myfont = Game1.game.Content.Load<SpriteFont>("Fonts/Menu/font1");
            rect = new Rectangle((int)position.X, (int)position.Y, sprite.Width, sprite.Height);
           
        }

        public void Update()
        {

          
            // If this button is highlighted...
            if (isHighlighted) 
            {
                ButtonColor = Color.Yellow;
                // Position is reassigned from the stored positions on every Update, so any direct
                // change to position is lost on the next call.
                position = selectedPosition; 
            }
            else
            {
                ButtonColor = Color.White;
                position = startPosition;
            }
        }

        // This Method is responsible for handling the different drawing based upon the button type.
        public void Draw(SpriteBatch spriteBatch)
        {
            if(buttonType == 0) 
            {
                spriteBatch.DrawString(myfont, title, position,ButtonColor);
                
            }

             if(buttonType == 1 || buttonType == 2) // Either sprite or spritefont and sprite
            {
                            spriteBatch.Draw(sprite, position, ButtonColor);
                // The text is centred on the sprite by offsetting it half the size difference: a
                // 200x60 sprite with 120x20 text gives an offset of (40, 20).
                if (buttonType == 2)
                    spriteBatch.DrawString(myfont, title, position + (new Vector2(sprite.Width, sprite.Height) - myfont.MeasureString(title)) / 2, ButtonColor);
       
            }
        }
    }
}
