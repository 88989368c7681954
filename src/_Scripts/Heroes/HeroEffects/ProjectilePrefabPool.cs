/*
 * Projectile pool whose per-instance reset hook calls ProjectilePrefab.Reset.
 */
using Nordedor.Framework.Core.ObjectPooling;

namespace _Scripts.Heroes.HeroEffects
{
	public class ProjectilePrefabPool : PrefabPool<ProjectilePrefab> {

		protected override void ResetInstance(ProjectilePrefab insatnce)
		{
			insatnce.Reset();
		}
	}
}
