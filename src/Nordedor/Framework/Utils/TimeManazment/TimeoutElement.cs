/*
 * Pooled record of one scheduled callback: its delay, remaining repeats and the absolute time it
 * next runs; Clean resets all four fields.
 */
using System;
using Nordedor.Framework.Core.ObjectPooling;

namespace Nordedor.Framework.Utils.TimeManazment
{
	public class TimeoutElement : PoolObject
	{
        public Action _CallBack;
		public float _Delay;
        public int _RepeatTimes;
		public float _ExecuteTime;

		public override void Clean ()
		{
            this._Delay = 0;
            this._RepeatTimes = 0;
            this._ExecuteTime = -1;
            this._CallBack = null;
		}
	} 
}
