using System;

using SocialPlatforms = Synetro.Social.Platform;

/// <summary>
/// Serialize and deserialize objects depending on their Model configuration. (legacy)
/// </summary>
[Obsolete( "JsonOption is deprecated.", true )]
public enum JsonOption
{
	/// <summary>
	/// The Obsolete attribute passes true, so any use fails to compile.
	/// </summary>
	Simple, Embedded, Container
}
