/*
 * Lets the gymnast hold one bar of a group at a time: attaching to a listed bar turns off the
 * other bars' colliders, and detaching from it turns them back on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiBar : MonoBehaviour
{
	public List<Bar> bars;

	void Awake()
	{
		MonoSingleton<GameManager>.instance.gymnast.OnAttach += OnAttach;
		MonoSingleton<GameManager>.instance.gymnast.OnDetach += OnDetach;
	}

	private void OnAttach(Bar bar)
	{
		if (bars.Contains(bar))
		{
			bars.Where(b => b != bar).ToList().ForEach(b => b.GetComponent<Collider2D>().enabled = false);
		}
	}

	private void OnDetach(Bar bar)
	{
		if (bars.Contains(bar))
		{
			bars.Where(b => b != bar).ToList().ForEach(b => b.GetComponent<Collider2D>().enabled = true);
		}
	}
}
