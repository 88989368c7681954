/*
 * Sets a Toggle's value with or without firing onValueChanged. It calls the Toggle's non-public
 * two-argument Set method through reflection, and the static constructor looks that method up
 * once.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _Scripts.UI
{
    public static class UISetExtensions
    {
        private static MethodInfo toggleSetMethod;

        static UISetExtensions()
        {
            var methods = typeof(Toggle).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic);
            for (var i = 0; i < methods.Length; i++)
            {
                // The method is matched by name and parameter count only. If nothing matches,
                // toggleSetMethod stays null and every Set call throws.
                if (methods[i].Name == "Set" && methods[i].GetParameters().Length == 2)
                {
                    toggleSetMethod = methods[i];
                    break;
                }
            }
        }
        /// <summary>
        /// Устанавливает значение Toggle базовым способом 
        /// </summary>
        /// <param name="sendCallback">Вызывать ли событие в подписчиках события OnValueChanged</param>
        public static void Set(this Toggle instance, bool value, bool sendCallback = true)
        {
            toggleSetMethod.Invoke(instance, new object[] {value, sendCallback});
        }


    }
}
