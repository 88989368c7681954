/*
 * Shared state and behaviour for timed stat buffs. A buff holds a value, a duration, a tint and an
 * icon, set through Setup and the setters, plus a formatted description. Apply and Undo tint or
 * untint the unit before subclasses change stats. Static helpers find a buff in a collection by
 * its exact runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitBuffs
{
	public abstract class BuffBase : IUnitBuff
	{
		public int BuffValue;
		public Color Color;
		public Sprite Icon;
		public abstract UnitStatType ModifiiedStat { get; }
		public int Duration { get; set; }
		public Color BuffColor => Color;
		public Sprite BuffIcon => Icon;
		
	    private string _description;
	    
	    /// <summary>
	    /// The placeholders depend on BuffValue: when it is zero, {0} is Duration; otherwise {0} is
	    /// BuffValue and {1} is Duration. For example "+{0} for {1} turns" with value 3 and
	    /// duration 2 gives "+3 for 2 turns".
	    /// </summary>
	    public string Description
	    {
	        get
	        {
	            if (BuffValue == 0)
		        {
		            return string.Format(_description, Duration);
		        }

	            return string.Format(_description, BuffValue,Duration);
	        }
	        private set => _description = value;
	    }

	    protected BuffBase(){}
	    protected BuffBase( int duration, int value)
	    {
		    Setup(duration, value);
	    }


		public void SetColor(Color color)
		{
			Color = color;
		}

		public void SetIcon(Sprite icon)
		{
			Icon = icon;
		}

		public void SetDescription(string desc)
		{
			Description = desc;
		}

		public void Setup( int duration, int value)
	    {
		    Duration = duration;
			BuffValue = value;
	    }

		public virtual void Apply(IUnit unit)
		{
			if (Color != Color.clear)
			{
				unit.ColorizeUnit(Color);
			}
		}

		public virtual void Undo(IUnit unit)
		{
			unit.UnColorize();
		}
		
		/// <summary>
		/// The match is on the exact type, so a subclass of the requested type does not count.
		/// </summary>
		public static bool ContainsBuff(IEnumerable<IUnitBuff> collection, Type type)
		{
			return collection.Any(i => i.GetType() == type);
		}


		public static BuffBase GetBuff(IEnumerable<IUnitBuff> collection, Type type)
		{
			// First throws when no element matches, and the cast throws if the matching element
			// isn't a BuffBase.
			return (BuffBase)collection.First(i => i.GetType() == type);
		}
	}
}
