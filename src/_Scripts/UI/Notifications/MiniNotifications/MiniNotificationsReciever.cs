/*
 * Shows a count badge for one badge type. The badge is created under Parent on Start. The
 * component then listens for service changes to its own type and re-reads the current count
 * whenever it is notified or re-enabled. An optional button clears the type's count through the
 * service.
 */
using System;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    public class MiniNotificationsReciever : MonoBehaviour
    {
        public Transform Parent;
        public MiniNotificationPrefab NotifPrefab;
        public MiniNotificationType Type;
        public Button ClearEvent;
        [Inject]
        public IMiniNotificationsService MiniNotofService;
        /// <summary>
        /// Null until Start; CheckNotifications does nothing until then, which covers OnEnable
        /// running before Start on first activation.
        /// </summary>
        private MiniNotificationPrefab CounInstance;
        private void Start()
        {

            CounInstance = Instantiate(NotifPrefab, Parent);
            CounInstance.transform.localPosition = Vector3.zero;
            MiniNotofService.OnNotificationChange += OnNotificationChange;
            CheckNotifications();
            if (ClearEvent != null)
            {
                ClearEvent.onClick.AddListener(Clear);
            }
            
        }

      

        private void Clear()
        {
            MiniNotofService.ClearNotifications(Type);
        }

        private void OnNotificationChange(object sender, MiniNotification e)
        {
            // The payload only selects the type; the count shown is re-read from the service, so a
            // clear, which removes the entry, hides the badge.
            if (e.Type == Type)
            {
                CheckNotifications();
            }
        }

        private void OnEnable()
        {
            CheckNotifications();
        }

        private void CheckNotifications()
        {
            if (CounInstance != null)
            {
                var not = MiniNotofService.GetNotification(Type);
                // Zero or negative counts hide the badge, and so does a missing entry.
                if (not != null && not.Count > 0)
                {
                    CounInstance.gameObject.Activate();
                    CounInstance.SetNotification(not);
                }
                else
                {
                    CounInstance.gameObject.Deactivate();
                }

            }
        }
    }
}
