/*
 * A physics helmet object that passes its ground-contact events on to every registered IHelmet
 * listener. Initialize zeroes its velocity, sets a spin of -10 about z and a mass of 10, and
 * replaces the listener list. Any listener added before that call is therefore dropped and must
 * register again afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helmet : PlayObject
{
		//---------------------------------------------------------------------------
		public override string GetKeyName()
		{
				return "_other/Helmet";
		}

		//---------------------------------------------------------------------------
		public void AddListener(IHelmet listener)
		{
				listeners.Add(listener);
		}

		//---------------------------------------------------------------------------
		public override void Initialize(bool firstInit)
		{
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = new Vector3(0, 0, -10);
				rigidbody.mass = 10;
				listeners = new List<IHelmet>();
		}

		public override void Deactivate()
		{
				rigidbody.Sleep();
		}

	 //---------------------------------------------------------------------------
		List<IHelmet> listeners;

		public void LandGround()
		{
				foreach (var i in listeners) i.LandGround();
		}

		public void OnStayGround()
		{
				foreach (var i in listeners) i.OnStayGround();
		}
}
