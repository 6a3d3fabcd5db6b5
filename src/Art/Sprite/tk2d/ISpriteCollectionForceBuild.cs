using UnityEngine;

namespace tk2dRuntime
{
	/// <summary>
	/// Sprite Collection Force Builder interface
	/// Used by SpriteCollectionForceBuild to force rebuild sprite collections
	/// for deployment platforms that do not allow dynamic compilation of code
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Returns true if supplied tk2dSpriteCollectionData is in use
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		/// <summary>
		/// Forces rebuild of sprite collection instances
		/// </summary>
		void ForceBuild();
	}
}
