// Stand-in for Zenject's SceneContext and MonoInstaller: the scene context makes the container, runs its MonoInstallers'
// InstallBindings, creates the NonLazy bindings, then injects every MonoBehaviour of the live scene (active or not).
// The host starts it with SceneContext.Run(installers), or adds the component to an inactive GameObject, fills
// Installers and activates it: the work happens in Awake.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class MonoInstallerBase : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        internal void SetContainer(DiContainer container)
        {
            Container = container;
        }

        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        // Makes a "SceneContext" object with these installers and runs it at once.
        public static SceneContext Run(params MonoInstaller[] installers)
        {
            GameObject go = new GameObject("SceneContext");
            go.SetActive(false);
            SceneContext context = go.AddComponent<SceneContext>();
            context.Installers.AddRange(installers);
            go.SetActive(true);
            return context;
        }

        void Awake()
        {
            Container = new DiContainer();
            foreach (MonoInstaller installer in Installers)
            {
                installer.SetContainer(Container);
                installer.InstallBindings();
            }
            Container.ResolveRoots();
            foreach (GameObject root in DiContainer.SceneRoots())
            {
                Container.InjectGameObject(root);
            }
        }
    }
}
