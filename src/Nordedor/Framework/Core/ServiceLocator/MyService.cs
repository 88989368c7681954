/*
 * Example of the service-locator pattern: MyService registers itself under IMyService while it
 * exists and unregisters when destroyed, and MyConsument looks it up.
 */
using NordeDor.GameLogic;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.Core.ServiceLocator
{
    public class MyService : MonoBehaviour, IMyService, IService
    {
        private void Awake()
        {
            // Registering in Awake lets consumers resolve the service in Start, because Unity runs
            // Awake on loaded scene objects before any Start.
            RegisterMe();
        }

        public void RegisterMe()
        {
            ServiceLocator.RegisterInstance<IMyService>(this);
        }

        public void Unregister()
        {
            ServiceLocator.UnregisterInstance<IMyService>();
        }

        private void OnDestroy()
        {
            Unregister();
        }
    }

    public class MyConsument : MonoBehaviour
    {
        private IMyService myService;

        void Start()
        {
            myService = ServiceLocator.Get<IMyService>();
        }
    }
}
