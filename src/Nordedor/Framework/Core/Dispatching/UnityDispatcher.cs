/*
 * Lets plain C# code hook into Unity's Awake, Start and Update through events on a single
 * persistent object. Instance either finds an existing dispatcher in the scene or creates one, and
 * DontDestroyOnLoad keeps it alive across scene loads. Each event starts with an empty handler, so
 * raising it needs no null check. A dispatcher created by Instance runs Awake inside AddComponent,
 * before any caller can subscribe to _OnAwake.
 */
using UnityEngine;

using System;
using ModestTree;
using Nordedor.Framework.Core;

namespace Nordedor.Framework.Core.Dispatching
{
    public class UnityDispatcher : MonoBehaviour
    {
        public event Action _OnAwake = () => { };
        public event Action _OnStart = () => { };
        public event Action _OnUpdate = () => { };

        static UnityDispatcher _instance;
        public static UnityDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    InstantiateAndInitialize();
                }
                return _instance;
            }
        }

        private static void InstantiateAndInitialize()
        {
            UnityDispatcher instanceCheck = FindObjectOfType<UnityDispatcher>();
            if (instanceCheck == null)
            {
                _instance = new GameObject("UnityDispatcher").AddComponent<UnityDispatcher>();
            }
            else
            {
                _instance = instanceCheck;
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            _OnAwake();
        }

        void Start()
        {
            _OnStart();
        }

        void Update()
        {
            _OnUpdate();
        }
     
    }

}
