/*
 * Draws one player's hangman figure on a gallows and counts that player's wrong guesses. The
 * constructor takes the player's colour and sets where each body piece sits. LoadContent must run
 * before Draw, because Draw reads the loaded textures and their sizes. Each call to Wrong adds a
 * miss, Draw shows one piece per miss, and once the figure is dead the face is drawn on top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Spanish
{
    class HungSprite
    {
        Texture2D gallows;
        /// <summary>
        /// Body piece textures, loaded from texString by matching index; piecePos holds the offset
        /// for the same index.
        /// </summary>
        Texture2D [] pieces = new Texture2D[8];
        List<Vector2> piecePos = new List<Vector2>();
        int misses = 0;
        Color color = Color.White;
        public bool IsDead = false;
        Texture2D [] faceTextures = new Texture2D[3];
        /// <summary>
        /// Offsets of the two eyes and the mouth, matched by index to faceTextures and drawn only
        /// once IsDead is set.
        /// </summary>
        Vector2 [] facePos = {new Vector2(85, 42), new Vector2(100, 42), new Vector2(85, 57)};


        string [] texString = {"manRope", "manHead", "manBody", "manLeftLimb", "manRightLimb", "manLeftLimb", "manRightLimb", "manEye"};
        public HungSprite(int index, PlayerDisplay [] pDisplay)
        {
            color = pDisplay[index].GetColor(index);
            piecePos.Add(new Vector2(90, 2));
            piecePos.Add(new Vector2(80, 27));
            piecePos.Add(new Vector2(95, 65));
            piecePos.Add(new Vector2(85, 80));
            piecePos.Add(new Vector2(100, 80));
            piecePos.Add(new Vector2(90, 115));
            piecePos.Add(new Vector2(105, 120));
            piecePos.Add(new Vector2(100, 100));
            
        }
        public void LoadContent(ContentManager content)
        {
            gallows = content.Load<Texture2D>("gallows");
            for(int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = content.Load<Texture2D>(texString[i]);
            }
            faceTextures[0] = content.Load<Texture2D>("manEye");
            faceTextures[1] = content.Load<Texture2D>("manEye");
            faceTextures[2] = content.Load<Texture2D>("manMouth");
        }
        public void Update(GameTime gameTime)
        {

        }
        public void Draw(SpriteBatch batch, GameTime gameTime, Vector2 position)
        {
            batch.Draw(gallows, Vector2.Zero + position, new Rectangle(0, 0, gallows.Width, gallows.Height), Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.0f);
            // Pieces appear in array order, so three misses show the rope, head and body, each at
            // half scale in the player's colour.
            for (int i = 0; i < misses; i++)
                batch.Draw(pieces[i], piecePos[i] + position, new Rectangle(0, 0, pieces[i].Width, pieces[i].Height), color, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.0f);
            if (IsDead)
            {
                for (int i = 0; i < 3; i++)
                    batch.Draw(faceTextures[i], facePos[i] + position, new Rectangle(0, 0, faceTextures[i].Width, faceTextures[i].Height), color, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.0f);
            }
            



        }
        public void Wrong()
        {
            misses++;
            // With eight pieces the figure dies on the seventh miss, and that call plays the noose
            // cue.
            if (misses >= pieces.Length - 1)
            {
                IsDead = true;
                Game1.soundBank.PlayCue("noose2");
            }
        }
    }
}
