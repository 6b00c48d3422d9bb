using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace SkyDiveGame.Tests
{
    /// <summary>
    /// Runs one real GameStateManagementGame (under Xvfb with ALSOFT_DRIVERS=null) on a thread of
    /// its own, where its GL context lives; tests hand their work to that thread.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;

        public GameStateManagementGame Game { get; private set; }
        public ScreenManager Screens { get; private set; }
        public string StorageRoot { get; } = Path.Combine(Path.GetTempPath(), "skydive-tests-" + Guid.NewGuid());

        public GameFixture()
        {
            System.Environment.SetEnvironmentVariable("SKYDIVEGAME_STORAGE_ROOT", StorageRoot);
            thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.Start();
            Run(() =>
            {
                Game = new GameStateManagementGame();
                Game.RunOneFrame();
                Screens = Game.Components.OfType<ScreenManager>().Single();
            });
        }

        public void Run(Action action)
        {
            if (Thread.CurrentThread == thread)
            {
                action();
                return;
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Runs frames until the condition holds, failing after maxFrames.
        /// </summary>
        public void FramesUntil(Func<bool> condition, int maxFrames = 600)
        {
            Run(() =>
            {
                for (int i = 0; i < maxFrames && !condition(); i++)
                    Game.RunOneFrame();
                Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
            });
        }

        /// <summary>
        /// Runs the game's Update (no Draw) count times with frames of the given length, as a slow
        /// machine would.
        /// </summary>
        public void Step(int milliseconds, int count = 1)
        {
            Run(() =>
            {
                MethodInfo update = typeof(GameStateManagementGame).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int i = 0; i < count; i++)
                {
                    clock += TimeSpan.FromMilliseconds(milliseconds);
                    update.Invoke(Game, new object[] { new GameTime(clock, TimeSpan.FromMilliseconds(milliseconds)) });
                }
            });
        }

        TimeSpan clock;

        /// <summary>
        /// Player one signed in at the start screen, and the profile has loaded.
        /// </summary>
        public void SignIn()
        {
            Run(() => GameStateManagementGame.ControllingPlayerIndex = PlayerIndex.One);
            FramesUntil(() => Screens.loaded);
        }

        public void Frames(int count)
        {
            Run(() => { for (int i = 0; i < count; i++) Game.RunOneFrame(); });
        }

        public GameScreen Top { get { return Run(() => Screens.GetScreens().Last()); } }

        /// <summary>
        /// Takes the screens back to the given ones, as if the game had just shown them.
        /// </summary>
        public void Reset(params GameScreen[] screens)
        {
            Run(() =>
            {
                foreach (GameScreen screen in Screens.GetScreens())
                    Screens.RemoveScreen(screen);
                foreach (GameScreen screen in screens)
                    Screens.AddScreen(screen, PlayerIndex.One);
                Text.TextEngine.ClearAll();
            });
        }

        /// <summary>
        /// Raises the Selected event of the entry with this text, as choosing it does.
        /// </summary>
        public void Choose(GameScreen screen, string text)
        {
            Run(() =>
            {
                List<MenuEntry> entries = (List<MenuEntry>)typeof(MenuScreen)
                    .GetField("menuEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                entries.Single(e => e.Text == text).OnSelectEntry(PlayerIndex.One);
            });
        }

        /// <summary>
        /// Hands the screen a new press of the key through InputState's state arrays.
        /// </summary>
        public static InputState Press(Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            return input;
        }

        public string SaveFile { get { return Path.Combine(StorageRoot, "Project Windstorm", "savegame.sav"); } }

        /// <summary>
        /// Reads a field of the program's own classes, private or protected, where no member
        /// shows it.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)FieldInfo(owner.GetType(), name).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            FieldInfo(owner.GetType(), name).SetValue(owner, value);
        }

        static FieldInfo FieldInfo(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// The lines that a TextEngine panel shows now.
        /// </summary>
        internal static List<string> Lines(Text.TextModuleID module)
        {
            System.Collections.IList modules = (System.Collections.IList)FieldInfo(typeof(Text.TextEngine), "modules").GetValue(null);
            System.Collections.IList lines = Field<System.Collections.IList>(modules[(int)module], "lines");
            return lines.Cast<object>().Select(line => (string)line.GetType().GetProperty("Text").GetValue(line)).ToList();
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            work.CompleteAdding();
            thread.Join();
            try { Directory.Delete(StorageRoot, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
