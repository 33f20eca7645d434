/*
 * A handler that takes a WWW request and returns an IEnumerator, so its body can yield.
 */
using System.Collections;
using UnityEngine;

namespace RestKit.Network
{
	public delegate IEnumerator rewardsRequestHandler(WWW www);
}
