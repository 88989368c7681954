/*
 * Zenject installer that creates the ScreenManager on its own GameObject through the container, so
 * its injected fields are filled, passes the inspector values to Setup and binds it as the single
 * IScreenManager for this and all sub-containers. It then binds every ViewAttribute type in the
 * executing assembly to a prefab loaded from the attribute's path under the canvas. GetScreens
 * repeats that scan for ScreenManager's preloading.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Nordedor.Framework.ScreenManager.Base;

namespace Nordedor.Framework.ScreenManager
{
    public class ScreenManagerInstaller : MonoInstaller
    {
        public Color _FadeColor;
        public FadeType _FadingType;
        public bool _PreloadScreens;
        public Canvas _Canvas;

        public override void InstallBindings()
        {
            var screenManager = Container.InstantiateComponent<ScreenManager>(gameObject);
            screenManager.Setup(_FadeColor, _FadingType, _PreloadScreens, _Canvas);

            Container.Bind<IScreenManager>().To<ScreenManager>().FromInstance(screenManager).AsSingle().CopyIntoAllSubContainers().NonLazy();

            ResolveViewClasses(Assembly.GetExecutingAssembly());
        }

        private void ResolveViewClasses(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                // Inherited attributes count, so subclasses of a marked view are bound too, and
                // only the first attribute's path is used.
                var attributes = type.GetCustomAttributes(typeof(ViewAttribute), true);
                if (attributes.Length == 0)
                    continue;

                String path = ((ViewAttribute)attributes[0]).PrefabPath();
                Container.Bind(type).ToSelf().FromComponentsInNewPrefabResource(path).UnderTransform(_Canvas.transform)
                    .AsSingle().CopyIntoAllSubContainers();
            }
        }

        public static IEnumerable<Type> GetScreens()
        {
            return Assembly.GetExecutingAssembly().GetTypes().Where(x =>
            {
                var attributes = x.GetCustomAttributes(typeof(ViewAttribute), true);
                return attributes.Length > 0;
            });
        }
    }
}
