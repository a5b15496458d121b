// Stand-in of the Unity engine: ScriptableObject, a data asset.
using System;

namespace UnityEngine {
    public class ScriptableObject : Object {
        /// <summary>Makes the object, lets fill set its fields, then sends Awake and OnEnable.</summary>
        internal static ScriptableObject Create(Type type, Action<ScriptableObject> fill) {
            ScriptableObject made = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.InitDefaults(made);
            if (fill != null) {
                fill(made);
            }
            Messages.Send(made, Message.Awake);
            Messages.Send(made, Message.OnEnable);
            return made;
        }

        internal override void DestroyNow() {
            if (!destroyed) {
                Messages.Send(this, Message.OnDisable);
                Messages.Send(this, Message.OnDestroy);
                destroyed = true;
            }
        }
    }
}
