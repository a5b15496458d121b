/*
 * Applies a timeline to a skeleton between lastTime and time, collecting events and blending by
 * alpha.
 */
namespace Spine {
	public interface Timeline {
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}
}
