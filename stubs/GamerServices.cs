// Stand-in for the console's sign-in, guide and marketplace services (XNA's
// Microsoft.Xna.Framework.GamerServices), which MonoGame does not have. Only the members the game
// calls are here. Local profiles only: nobody is ever signed in to LIVE, and the marketplace never
// completes a purchase, so the game stays in trial mode unless a test switches it off.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// The marketplace stand-in answers unpaid, so this starts true; only a test sets it.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// True while the sign-in guide is open.
        /// </summary>
        public static bool IsVisible { get; internal set; }

        internal static bool OnlineOnly { get; private set; }

        /// <summary>
        /// Opens the sign-in guide; GamerServicesComponent then reads the keys and pads. A call
        /// while it is open does nothing.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (IsVisible)
                return;

            OnlineOnly = onlineOnly;
            IsVisible = true;
        }

        /// <summary>
        /// There is no marketplace here: no purchase is ever completed.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// There is one local storage device; it is picked at once and the callback runs before
        /// this returns.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());

            if (callback != null)
                callback(selection.Task);

            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        GamerProfile profile;

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// Local profiles only.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        internal SignedInGamer(PlayerIndex index, Texture2D picture)
        {
            PlayerIndex = index;
            Gamertag = "Player" + ((int)index + 1);
            profile = new GamerProfile(picture);
        }

        public GamerProfile GetProfile()
        {
            return profile;
        }

        internal static void RaiseSignedIn(SignedInGamer gamer)
        {
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }

        internal static void RaiseSignedOut(SignedInGamer gamer)
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }
    }

    /// <summary>
    /// One slot per PlayerIndex; an empty slot reads null.
    /// </summary>
    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }

        public int Count
        {
            get
            {
                int count = 0;
                foreach (SignedInGamer gamer in gamers)
                    if (gamer != null)
                        count++;
                return count;
            }
        }
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture { get; private set; }

        internal GamerProfile(Texture2D picture)
        {
            GamerPicture = picture;
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    /// <summary>
    /// Runs the sign-in guide while it is open: Enter or a pad's A signs a local profile in,
    /// Delete or a pad's X signs one out, Escape or a pad's B closes the guide.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        KeyboardState lastKeys;
        GamePadState[] lastPads = new GamePadState[4];

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            GamePadState[] pads = new GamePadState[4];
            for (int i = 0; i < 4; i++)
                pads[i] = GamePad.GetState((PlayerIndex)i);

            ReadInput(Keyboard.GetState(), pads);
        }

        /// <summary>
        /// Acts on presses that are new since the last call, and only while the guide is open.
        /// </summary>
        internal void ReadInput(KeyboardState keys, GamePadState[] pads)
        {
            KeyboardState prevKeys = lastKeys;
            GamePadState[] prevPads = lastPads;
            lastKeys = keys;
            lastPads = pads;

            if (!Guide.IsVisible)
                return;

            if (keys.IsKeyDown(Keys.Enter) && prevKeys.IsKeyUp(Keys.Enter))
                signIn(null);
            else if (keys.IsKeyDown(Keys.Delete) && prevKeys.IsKeyUp(Keys.Delete))
                signOut(null);
            else if (keys.IsKeyDown(Keys.Escape) && prevKeys.IsKeyUp(Keys.Escape))
                Guide.IsVisible = false;

            for (int i = 0; i < 4 && Guide.IsVisible; i++)
            {
                if (pads[i].IsButtonDown(Buttons.A) && prevPads[i].IsButtonUp(Buttons.A))
                    signIn((PlayerIndex)i);
                else if (pads[i].IsButtonDown(Buttons.X) && prevPads[i].IsButtonUp(Buttons.X))
                    signOut((PlayerIndex)i);
                else if (pads[i].IsButtonDown(Buttons.B) && prevPads[i].IsButtonUp(Buttons.B))
                    Guide.IsVisible = false;
            }
        }

        /// <summary>
        /// The keyboard takes the lowest free slot, a pad its own. There are no LIVE profiles, so an
        /// online-only guide signs nobody in.
        /// </summary>
        void signIn(PlayerIndex? pad)
        {
            if (Guide.OnlineOnly)
                return;

            for (int i = 0; i < 4; i++)
            {
                PlayerIndex index = pad ?? (PlayerIndex)i;
                if (Gamer.SignedInGamers[index] == null)
                {
                    Texture2D picture = new Texture2D(Game.GraphicsDevice, 64, 64);
                    Color[] pixels = new Color[64 * 64];
                    for (int p = 0; p < pixels.Length; p++)
                        pixels[p] = Color.SteelBlue;
                    picture.SetData(pixels);

                    SignedInGamer gamer = new SignedInGamer(index, picture);
                    Gamer.SignedInGamers[index] = gamer;
                    Guide.IsVisible = false;
                    SignedInGamer.RaiseSignedIn(gamer);
                    return;
                }
                if (pad != null)
                    return;
            }
        }

        /// <summary>
        /// The keyboard signs out the lowest signed-in slot, a pad its own.
        /// </summary>
        void signOut(PlayerIndex? pad)
        {
            for (int i = 0; i < 4; i++)
            {
                PlayerIndex index = pad ?? (PlayerIndex)i;
                SignedInGamer gamer = Gamer.SignedInGamers[index];
                if (gamer != null)
                {
                    Gamer.SignedInGamers[index] = null;
                    Guide.IsVisible = false;
                    SignedInGamer.RaiseSignedOut(gamer);
                    return;
                }
                if (pad != null)
                    return;
            }
        }
    }
}
