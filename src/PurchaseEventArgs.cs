/*
 * Holds an event payload of four string properties; StoreManager fills only neededAction when it
 * raises CustomAction.
 */
using UnityEngine;
using System;

public class PurchaseEventArgs : EventArgs
{
	public PurchaseEventArgs()
	{}

	public string productId{ get; set; }

	public string success{get; set;}

	public string trackEvent{ get; set; }

	public string neededAction{ get; set; }

}
