// Stand-in of the Unity engine: ParticleSystem, a holder of its emitting state (no particles).
namespace UnityEngine {
    public sealed class ParticleSystem : Component {
        private bool emissionEnabled = true;

        /// <summary>A view of the system's emission: setting enabled on any copy changes the system.</summary>
        public EmissionModule emission {
            get { return new EmissionModule(this); }
        }

        public struct EmissionModule {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) {
                this.system = system;
            }

            public bool enabled {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
