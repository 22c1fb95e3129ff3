// A stand-in for the Unity engine, no part of the game: only the members that src/ calls, doing their work
// plainly, plus Engine, the frame loop that a host drives.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Vector3Int(int x, int y, int z);

    public struct Color { }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space, W, A, S, D }

    public class GameObject
    {
        public string tag;
        public Transform transform = new();
        // The objects it touches in this frame, set by the host.
        public HashSet<GameObject> touching = new();
    }

    public class Transform { public Vector3 position; }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Setting velocity moves nothing in this stub, unlike Unity, where the physics step moves
        /// the body by it.
        /// </summary>
        public Vector2 velocity;
        public Vector2 position => transform.position;
        /// <summary>
        /// The move is applied at once in this stub, unlike Unity, which applies it during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class Collision2D { public GameObject gameObject; }

    public class Animator
    {
        public Dictionary<string, object> parameters = new();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal HashSet<GameObject> contacts = new();
        internal List<(IEnumerator routine, int frame)> coroutines = new();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                int frames = routine.Current is WaitForSeconds wait ? (int)Math.Round(wait.seconds / Time.fixedDeltaTime) : 1;
                coroutines.Add((routine, Engine.frame + frames));
            }
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), was = new();
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !was.Contains(key);
        public static bool GetKeyUp(KeyCode key) => was.Contains(key) && !held.Contains(key);
    }

    public static class Time { public static float fixedDeltaTime = 0.02f; }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    // Runs frames as the engine does: each lasts Time.fixedDeltaTime and calls the scripts' messages by name.
    public class Engine
    {
        internal static int frame;
        HashSet<KeyCode> last = new();

        public void Frame(MonoBehaviour[] scripts, HashSet<KeyCode> keys)
        {
            frame++;
            (Input.was, Input.held, last) = (last, keys, keys);
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Call(scripts, "FixedUpdate");
            foreach (var script in scripts)
            {
                var now = script.gameObject.touching;
                foreach (var other in now.Except(script.contacts).ToList())
                    Call(script, "OnCollisionEnter2D", new Collision2D { gameObject = other });
                foreach (var other in script.contacts.Except(now).ToList())
                    Call(script, "OnCollisionExit2D", new Collision2D { gameObject = other });
                script.contacts = new(now);
            }
            Call(scripts, "Update");
            foreach (var script in scripts)
                foreach (var due in script.coroutines.Where(c => c.frame <= frame).ToList())
                {
                    script.coroutines.Remove(due);
                    script.StartCoroutine(due.routine);
                }
            Call(scripts, "LateUpdate");
        }

        static void Call(MonoBehaviour[] scripts, string message)
        {
            foreach (var script in scripts) Call(script, message);
        }

        static void Call(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, args);
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tile { public string name; }

    public class Tilemap
    {
        public Dictionary<Vector3Int, Tile> tiles = new();

        /// <summary>
        /// This stub floors world coordinates with a cell size of one and ignores any grid, unlike
        /// Unity, which uses the Grid's cell layout and transform.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 position) =>
            new((int)MathF.Floor(position.x), (int)MathF.Floor(position.y), (int)MathF.Floor(position.z));

        public void SetTile(Vector3Int cell, Tile tile)
        {
            if (tile == null) tiles.Remove(cell);
            else tiles[cell] = tile;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// The change is immediate in this stub, unlike Unity, where the new scene becomes active
        /// only once loading finishes.
        /// </summary>
        public static void LoadScene(int buildIndex) => active.buildIndex = buildIndex;
    }
}
