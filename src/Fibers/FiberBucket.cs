/*
 * Names three fiber buckets; Manual is zero, so it is the default value.
 */
namespace Fibers {
    public enum FiberBucket {
        Manual,
        Update,
        Pool
    }
}
