// Stand-in for the Unity engine's components and assets (UnityEngine), with only the members that
// the scripts in src/ call. Nothing is drawn, animated or simulated: each keeps what it was told,
// for the game and its tests to read back.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Missing art is a blank placeholder.</summary>
    public class Texture
    {
        public string name;
    }

    public class Material
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        T get<T>(string name) => properties.TryGetValue(name, out object value) ? (T)value : default;
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => get<Color>(name);
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => get<Texture>(name);
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => get<float>(name);
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Rigidbody : Component
    {
        public bool useGravity;
        /// <summary>The sum of the forces added; nothing moves.</summary>
        public Vector3 addedForce;

        public void AddForce(Vector3 force) => addedForce += force;
    }

    public class Animator : Behaviour
    {
        public string playedState { get; private set; }

        public void Play(string stateName) => playedState = stateName;
    }

    public class ParticleSystem : Component
    {
        bool colorOverLifetimeEnabled;
        MinMaxGradient colorOverLifetimeColor;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>A struct that writes straight through to its particle system, as in Unity.</summary>
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.colorOverLifetimeEnabled;
                set => system.colorOverLifetimeEnabled = value;
            }

            public MinMaxGradient color
            {
                get => system.colorOverLifetimeColor;
                set => system.colorOverLifetimeColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient { gradient = gradient };
        }
    }
}
