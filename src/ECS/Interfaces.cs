/*
 * Entity-component-system contracts: components bind to an Entity and clone from another
 * component, entities get components by Type and set them by index, and systems receive a World.
 */
using System;

namespace ECS {
    public interface IComponent {
        void SetEntity(Entity e);

        void CloneInternal(IComponent source);
    }

    public interface IEntity {
        object GetComponent(Type type);

        void SetComponent(IComponent component, int index);
    }

    public interface ISystem {
        void SetWorld(World world);
    }

    public interface IWorld {
        void AddSystem(System system);
    }
}
