/*
 * Exposes the local clock through one static property.
 */
using System;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.Core
{
    public class TimeService
    {
        public static DateTime Now => DateTime.Now;
    }
}
