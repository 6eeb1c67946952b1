/*
 * Serializable per-product store configuration; when isDifferent is set, StoreManager replaces id
 * with id_android at initialization.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class StoreMap
{
	[Serializable]
	public class StoreEntry
	{
		public string name;

		public string id;

		public bool isDifferent;

		public string id_ios;

		public string id_android;

		public ProductType type;

		public float price;

		public UnityEvent purchaseEvent;
	}
}
