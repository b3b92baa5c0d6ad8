/*
 * Draws one player's panel in one of four screen corners, with the corner, colour and action-image
 * offset all chosen by the player index. An inactive panel shows a faded join prompt. Activate
 * binds the signed-in gamer for that index and takes the gamertag. The gamer picture is fetched
 * only in LoadContent, and only when Activate ran before it. An active panel shows the picture and
 * name, then whatever the Show methods last selected: round score with a group or running total,
 * the match total, or an action image. Round points pile up through UpdateRoundScore and are
 * folded into the match total by ResetRoundScore.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Spanish
{
    public class PlayerDisplay
    {
        /// <summary>
        /// Picks which extra content Draw renders under the name of an active panel.
        /// </summary>
        enum Showing { None, Round, Match, Action };

        Texture2D buttonAsmall;

        /// <summary>
        /// Stays empty until Activate, so GamerTag returns "" for a player who never joined.
        /// </summary>
        string gamertag;

        bool isActive;

        public Vector2 pos;
        /// <summary>
        /// Corner slots in PlayerIndex order: One top-left (36,64), Two top-right (970,64), Three
        /// bottom-left (36,506), Four bottom-right (970,506).
        /// </summary>
        List<Vector2> positions;
        Color color;
        /// <summary>
        /// Colours in PlayerIndex order; GetColor reads this same table, so bullets and panels
        /// agree.
        /// </summary>
        Color[] colors;
        string name;

        SignedInGamer gamer;
        SpriteFont profileFont;
        Texture2D background;
        Texture2D picture;
        Texture2D blank;

        int roundScore;
        int matchScore;

        Texture2D actionImage;
        Vector2 actionImageAdjustment;

        Showing showing;

        int index;

        public string GamerTag
        {
            get { return gamertag; }
        }

        public SpriteFont Font
        {
            get { return profileFont; }
        }

        /// <summary>
        /// Falls back to the blank texture until a gamer picture has been loaded.
        /// </summary>
        public Texture2D Picture
        {
            get
            {
                if (picture != null)
                    return picture;

                return blank;
            }
        }

        public SignedInGamer gamerInfo
        {
            get { return gamer; }
        }

        public PlayerDisplay(PlayerIndex index)
        {
            gamertag = "";
            isActive = false;

            List<Vector2> pos = new List<Vector2>(4);
            pos.Add(new Vector2(36,64));
            pos.Add(new Vector2(970,64));
            pos.Add(new Vector2(36,506));
            pos.Add(new Vector2(970,506));
            positions = pos;
            colors = new Color[] {Color.Red, Color.Green,Color.Fuchsia, new Color(50,50,50,255)};

            roundScore = 0;
            matchScore = 0;

            actionImageAdjustment = new Vector2(310, 0);
            showing = Showing.None;

            // The right-hand panels, players Two and Four, move the action image to (-100, 0)
            // instead of the default (310, 0).
            if (index == PlayerIndex.Two || index == PlayerIndex.Four)
                actionImageAdjustment = new Vector2(-100, 0);

            this.index = (int)index;
            // For example, PlayerIndex.Three takes Fuchsia and the slot (36,506).
            color = colors[(int)index];
            this.pos = positions[(int)index];
        }

        public void LoadContent(ContentManager content)
        {
            background = content.Load<Texture2D>("playerDisplay");
            profileFont = content.Load<SpriteFont>("profileFont");
            // The gamer is set only by Activate, and the isActive check keeps an unbound gamer
            // from being read here.
            if (isActive)
                picture = gamer.GetProfile().GamerPicture;
            buttonAsmall = content.Load<Texture2D>("buttonAsmall");
            blank = content.Load<Texture2D>("blank");
        }

        public void Draw(SpriteBatch batch, GameTime gameTime, SpriteFont font)
        {
            if (isActive)
            {
                // The panel background is drawn at three-quarter scale from the corner position.
                batch.Draw(background, pos, new Rectangle(0, 0, background.Width, background.Height), Color.White, 0f, Vector2.Zero, new Vector2(.75f), SpriteEffects.None, 0f);
                batch.Draw(picture, pos + new Vector2(30, 30), Color.White);
                // Text uses black at alpha 150, so it shows as semi-transparent over the
                // background.
                batch.DrawString(profileFont, name, pos + new Vector2(100, 30), new Color(0, 0, 0, 150));

                switch (showing)
                {
                    case Showing.Round:
                        batch.DrawString(Font, "Score: " + roundScore.ToString(), pos + new Vector2(100, 60), new Color(0, 0, 0, 150));
                        // In co-op the shared Options.GroupScore replaces this player's own
                        // running total on the second line.
                        if(Options.coop)
                            batch.DrawString(Font, "Group: " + Options.GroupScore.ToString(), pos + new Vector2(100, 90), new Color(0, 0, 0, 150));
                        else
                            batch.DrawString(Font, "Total: " + matchScore.ToString(), pos + new Vector2(100, 90), new Color(0, 0, 0, 150));
                        break;
                    case Showing.Match:
                         batch.DrawString(Font, "Total: " + matchScore.ToString(), pos + new Vector2(100, 60), new Color(0, 0, 0, 150));
                        break;
                    case Showing.Action:
                        batch.Draw(actionImage, pos + actionImageAdjustment, Color.White);
                        break;
                }
            }
            else
            {
                // Alpha 120 fades both the button icon and the prompt text.
                byte alpha = 120;
                batch.Draw(buttonAsmall, pos + new Vector2(95, 40), new Rectangle(0, 0, buttonAsmall.Width, buttonAsmall.Height), new Color((byte)255, (byte)255, (byte)255, alpha), 0, Vector2.Zero, .6f, SpriteEffects.None, 0);
                // The run of spaces leaves room for the A-button icon, drawn just above at (95,40)
                // on the same row.
                batch.DrawString(font, "press      to join", pos + new Vector2(5, 40), new Color((byte)186, (byte)85, (byte)211, alpha));
            }
        }


#region Scoring

        public void ShowRoundScore()
        {
            showing = Showing.Round;
        }

        public void ShowMatchScore()
        {
            showing = Showing.Match;
        }

        public void ShowAction()
        {
            showing = Showing.Action;
        }

        public void ShowNone()
        {
            showing = Showing.None;
        }

        public void UpdateRoundScore(int points)
        {
            roundScore += points;
        }

        /// <summary>
        /// Example: a round score of 15 and a match score of 20 become a match score of 35 and a
        /// round score of 0.
        /// </summary>
        public void ResetRoundScore()
        {
            matchScore += roundScore;
            roundScore = 0;
        }

        public Color GetColor(int playerIndex)
        {
            // Indexes the shared table by the argument rather than by this panel's own index.
            return colors[playerIndex];
        }

        public int GetRoundScore()
        {
            return roundScore;
        }

        public int GetMatchScore()
        {
            return matchScore;
        }

        /// <summary>
        /// Clears both scores, unlike ResetRoundScore, which carries the round into the match.
        /// </summary>
        public void ResetMatchScore()
        {
            matchScore = 0;
            roundScore = 0;
        }


#endregion

#region Activation

public void Activate()
    {
        isActive = true;
        // Looks up the signed-in gamer for this panel's player index.
        gamer = Gamer.SignedInGamers[(PlayerIndex)index];
        name = gamer.Gamertag;
        gamertag = gamer.Gamertag;
    }

    public void Deactivate() 
    { 
        // Only the flag is cleared; the gamer, name and scores stay as they were.
        isActive = false;
    
    }

#endregion
}

}
