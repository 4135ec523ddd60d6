// Not Unity: the stand-in's game clock, scene load and report. Two members have no Unity counterpart:
// Time.Frames, with which the host runs the game, and Report, through which the stand-in says what a
// player would see, one line each.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Time
    {
        internal const float Epsilon = 0.0001f;
        static int frame, levelFrame;

        public static float deltaTime => 0.02f;
        public static float time => frame * deltaTime;
        public static float timeSinceLevelLoad => (frame - levelFrame) * deltaTime;

        // Runs the game for that many seconds in fixed steps: each step sends Update to every shown
        // behaviour, then runs the coroutines.
        public static void Frames(float seconds)
        {
            for (int n = (int)Math.Round(seconds / deltaTime); n > 0; n--)
            {
                frame++;
                foreach (var behaviour in World.objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()))
                {
                    if (behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                    {
                        behaviour.Send("Update");
                    }
                }
                World.coroutines.ToList().ForEach(c => c.Step());
                World.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void LevelLoaded() => levelFrame = frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Report
    {
        public static event Action<string> Line;

        internal static void Say(string line) => Line?.Invoke(line);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not written: loading one starts from an empty world, which the host then builds.
        public static void LoadScene(string sceneName)
        {
            GameObject.Clear();
            Time.LevelLoaded();
        }
    }
}
