/*
 * Loads the texture for an atlas page from a path and unloads any object passed in as a texture.
 */
using System;

namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, String path);

		void Unload (Object texture);
	}
}
