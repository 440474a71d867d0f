/*
 * Stand-ins for Unity's sound and picture holders: AudioSource (keeps what it plays, pauses,
 * stops), AudioClip, SpriteRenderer, Sprite, Material and ParticleSystem. Nothing is heard or
 * drawn; missing art and sound are blank placeholders named by their path.
 */
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }
        private bool isPaused;

        public void Play()
        {
            // isPlaying stays true until Pause or Stop even for a clip that does not loop, while
            // in Unity it turns false once such a clip has ended.
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPaused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPaused || isPlaying;
            isPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material = new Material();
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public class ParticleSystem : Component
    {
        public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            private readonly ParticleSystem mSystem;

            internal MainModule(ParticleSystem system)
            {
                mSystem = system;
            }

            public ParticleSystemScalingMode scalingMode
            {
                get { return mSystem.scalingMode; }
                set { mSystem.scalingMode = value; }
            }
        }
    }
}
