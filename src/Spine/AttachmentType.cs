/*
 * Attachment kinds; Region is zero, and the rest follow in declared order.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path
	}
}
