/*
 * Purchase outcome states with int values: Succeeded 0, Initiated 1, Failed 2, Cancelled 3.
 */
using UnityEngine;
using OpenCoding.Commons;

public enum InAppPurchaseStatus : int {
	Succeeded,
	Initiated,
	Failed,
	Cancelled
}
