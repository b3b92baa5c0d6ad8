using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Spanish;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Spanish.Tests
{
    /// <summary>
    /// One real Game1 for the whole run (it opens a window, so run under Xvfb), with saves kept
    /// in a temporary home folder.
    /// </summary>
    public class GameFixture
    {
        public Game1 Game;
        public GameScreen[] StartScreens;

        public GameFixture()
        {
            string home = Path.Combine(Path.GetTempPath(), "spanish-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);

            Game = new Game1();
            Game.RunOneFrame();
            StartScreens = Game.Components.OfType<ScreenManager>().Single().GetScreens();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// Base of every test: a clean screen stack, nobody signed in, versus and trial mode, and
    /// helpers that drive screens as ScreenManager does, with input written into an InputState.
    /// </summary>
    [Collection("Game")]
    public abstract class GameTest
    {
        protected readonly Game1 game;
        protected readonly ScreenManager manager;
        protected readonly GamerServicesComponent guide;
        protected static readonly GameTime frame = new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(0.1));

        protected GameTest(GameFixture fixture)
        {
            game = fixture.Game;
            manager = game.Components.OfType<ScreenManager>().Single();
            guide = game.Components.OfType<GamerServicesComponent>().Single();

            foreach (string name in new[] { "SignedIn", "SignedOut" })
                typeof(SignedInGamer).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            for (int i = 0; i < 4; i++)
                Gamer.SignedInGamers[(PlayerIndex)i] = null;
            foreach (GameScreen screen in manager.GetScreens())
                manager.RemoveScreen(screen);

            string saves = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SavedGames");
            if (Directory.Exists(saves))
                Directory.Delete(saves, true);

            Guide.IsVisible = false;
            Guide.SimulateTrialMode = true;
            Options.coop = false;
            Options.timeLimit = true;
            Options.GroupScore = 0;
        }

        /// <summary>
        /// A new press of the keys on the keyboard (player One) and of the buttons on the given
        /// player's pad.
        /// </summary>
        protected static InputState Press(Keys[] keys, PlayerIndex pad = PlayerIndex.One, params Buttons[] buttons)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(keys);
            input.CurrentGamePadStates[(int)pad] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(buttons.Aggregate((Buttons)0, (a, b) => a | b)), new GamePadDPad());
            return input;
        }

        protected static InputState Press(params Keys[] keys)
        {
            return Press(keys, PlayerIndex.One);
        }

        protected static InputState PadPress(PlayerIndex pad, params Buttons[] buttons)
        {
            return Press(new Keys[0], pad, buttons);
        }

        /// <summary>
        /// One ScreenManager update with the given input: top screen first, and only the top
        /// screen that is on takes the input.
        /// </summary>
        protected void Step(InputState input = null)
        {
            if (Guide.IsVisible)
                return;

            List<GameScreen> toUpdate = manager.GetScreens().ToList();
            bool otherScreenHasFocus = false;
            bool covered = false;

            while (toUpdate.Count > 0)
            {
                GameScreen screen = toUpdate[toUpdate.Count - 1];
                toUpdate.RemoveAt(toUpdate.Count - 1);
                if (!manager.GetScreens().Contains(screen))
                    continue;

                screen.Update(frame, otherScreenHasFocus, covered);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input ?? new InputState());
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        covered = true;
                }
            }

            if (++stepCount % 25 == 0)
                manager.Draw(frame);
        }

        int stepCount;

        protected void Steps(int count)
        {
            for (int i = 0; i < count; i++)
                Step();
        }

        /// <summary>
        /// Steps until the screen stack holds a screen of type T, and returns it.
        /// </summary>
        protected T WaitFor<T>(int maxSteps = 200) where T : GameScreen
        {
            for (int i = 0; i < maxSteps; i++)
            {
                T screen = Top<T>();
                if (screen != null)
                    return screen;
                Step();
            }
            throw new Xunit.Sdk.XunitException("no " + typeof(T).Name + " among " + string.Join(", ", manager.GetScreens().Select(s => s.GetType().Name)));
        }

        protected T Top<T>() where T : GameScreen
        {
            return manager.GetScreens().OfType<T>().LastOrDefault();
        }

        protected void Add(GameScreen screen)
        {
            manager.AddScreen(screen);
        }

        /// <summary>
        /// Signs a local profile in at the pad's own index through the open sign-in guide.
        /// </summary>
        protected void SignIn(PlayerIndex pad)
        {
            Guide.ShowSignIn(4, false);
            PadOnGuide(pad, Buttons.A);
        }

        protected void PadOnGuide(PlayerIndex pad, Buttons button)
        {
            guide.ReadInput(new KeyboardState(), new GamePadState[4]);
            GamePadState[] pads = new GamePadState[4];
            pads[(int)pad] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(button), new GamePadDPad());
            guide.ReadInput(new KeyboardState(), pads);
        }

        protected void SignOut(PlayerIndex pad)
        {
            Guide.ShowSignIn(4, false);
            PadOnGuide(pad, Buttons.X);
        }

        /// <summary>
        /// A GameEngine as the main menu starts it, with the given players joined through the
        /// category screen's sign-in guide.
        /// </summary>
        protected GameEngine StartEngine(params PlayerIndex[] players)
        {
            GameEngine engine = new GameEngine();
            Add(engine);
            Steps(3);
            foreach (PlayerIndex player in players)
                SignIn(player);
            return engine;
        }

        /// <summary>
        /// Sets the category screen's rows (minigame, then subcategory steps) and presses A on
        /// Start Game.
        /// </summary>
        protected void ChooseAndStart(GameType type = GameType.All, int subCatSteps = 0)
        {
            ChooseCategory categories = WaitFor<ChooseCategory>();
            ChooseCategoryMenu menu = ((ChooseCategoryMenu[])Field(categories, "menu"))[0];
            menu.ChangeMenuSelection(-1);
            for (int i = 0; i < (int)type; i++)
                menu.ChangeMenuValue(1);
            menu.ChangeMenuSelection(-1);
            for (int i = 0; i < subCatSteps; i++)
                menu.ChangeMenuValue(1);
            menu.ChangeMenuSelection(-2);
            Steps(5);
            Step(Press(Keys.A));
            // A joined player's A starts the game and opens no sign-in guide.
            Assert.False(Guide.IsVisible);
            Step();
        }

        /// <summary>
        /// Accepts the instructions if they show, then steps until the minigame has set itself up.
        /// </summary>
        protected T Play<T>() where T : WordGames
        {
            for (int i = 0; i < 50 && Top<T>() == null; i++)
                Step(Top<Instructions>() != null && Top<Instructions>().ScreenState == ScreenState.Active ? Press(Keys.Enter) : null);
            T minigame = WaitFor<T>();
            Steps(12);
            return minigame;
        }

        /// <summary>
        /// Practice of one minigame in the full version, on The Basics / Colors.
        /// </summary>
        protected T Practice<T>(GameType type, params PlayerIndex[] players) where T : WordGames
        {
            StartEngine(players);
            Guide.SimulateTrialMode = false;
            ChooseAndStart(type);
            return Play<T>();
        }

        /// <summary>
        /// Steps until the results screen of type T has come and gone.
        /// </summary>
        protected void SeeResults<T>(int maxSteps = 2000) where T : GameScreen
        {
            WaitFor<T>(maxSteps);
            for (int i = 0; i < maxSteps && Top<T>() != null; i++)
                Step(Top<T>() is MatchResults ? Press(Keys.Enter) : null);
            Assert.Null(Top<T>());
        }

        protected static int RoundScore(WordGames minigame, int seat)
        {
            return ((PlayerDisplay[])Field(minigame, "pDisplay"))[seat].GetRoundScore();
        }

        /// <summary>
        /// The screens still listening to sign-ins and sign-outs.
        /// </summary>
        protected static int SignInListeners()
        {
            int count = 0;
            foreach (string name in new[] { "SignedIn", "SignedOut" })
            {
                Delegate handlers = (Delegate)typeof(SignedInGamer).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                count += handlers == null ? 0 : handlers.GetInvocationList().Length;
            }
            return count;
        }

        protected static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        protected static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
