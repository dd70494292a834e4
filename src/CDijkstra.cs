/*
 * Finds shortest routes over a CPathFindNetwork graph with Dijkstra's algorithm and stores the
 * route as a list of node indices in Solution. The search writes its working values (VisitNumber,
 * Distance, TentativeDistance) into the network's shared TreeNodeList, so two searches on one
 * network must not overlap. The coroutine form spreads its work over frames, caps its loop count
 * and reports to the caller's object through SendMessage; the private form runs in a single call.
 * Both work in two phases: settle nodes outward from the source until the destination is settled,
 * then walk back from the destination along edges whose length matches the drop in settled
 * distance. ScanForNearestNode and ScanForMostDistantNode pick endpoint node indices from world
 * positions.
 */
using UnityEngine;
using System.Collections;

public class CDijkstra 
{
	/// <summary>
	/// Graph whose node arrays a search both reads and overwrites.
	/// </summary>
	public CPathFindNetwork Network;
	public int CurrDestNode=0;
	public int CurrSrcNode=0;
	/// <summary>
	/// Positions of the source and destination nodes of the latest search; Start and End expose
	/// them.
	/// </summary>
	public Vector3 From;
	public Vector3 To;
	/// <summary>
	/// Node indices from source to destination after a successful search; null before any search,
	/// after Kill, or when the back-walk gets stuck; after the cycle cap it holds just source and
	/// destination.
	/// </summary>
	public ArrayList Solution=null;
	/// <summary>
	/// Set when the coroutine starts and cleared on each of its return paths.
	/// </summary>
	public bool Seeking=false;
	
	public CDijkstra( CPathFindNetwork NewNetwork )
	{	Network = NewNetwork;
	}
	
	/// <summary>
	/// Solution is also non-empty after the cycle-cap failure, so callers tell that failure apart
	/// by the OnSearchFailed message.
	/// </summary>
	public bool HavePath()
	{	return Solution!=null && Solution.Count>0 ? true : false;
	}
	
	/// <summary>
	/// Run with StartCoroutine. other receives OnSearchCompleted or OnSearchFailed with this
	/// instance as argument, and neither needs a receiver. NodeSrc and NodeDest must be valid node
	/// indices.
	/// </summary>
	public IEnumerator AsyncDijkstraPathFinding( GameObject other, int NodeSrc, int NodeDest )
	{	int i;
		bool bDone=false;
		int CurrNode=0;
		// A local switch: set it to true to log each step of the search.
		bool traceActive = false;
		// One budget covers both loops: each settling step and each back-walk step uses one cycle,
		// so a route that needs more than 200 steps in total fails even when it exists.
		int MaxCycles = 200;
		int UsedCycles=0;
		ArrayList PathListResult;
		
		if (traceActive) { Debug.Log("enter AsyncDijkstraPathFinding(NodeSrc:=" + NodeSrc + ", NodeDest:=" + NodeDest + ");" ); };
		Seeking = true;
		From = Network.NodeList[NodeSrc];
		To = Network.NodeList[NodeDest];
		// For equal nodes Solution becomes the two-entry list [src, src], so a follower still gets
		// a path.
		if (NodeSrc==NodeDest) 
		{	PathListResult = new ArrayList();
			PathListResult.Add(NodeSrc);
			PathListResult.Add(NodeDest);
			Solution = PathListResult;
			Seeking = false;	
			other.SendMessage("OnSearchCompleted",this, SendMessageOptions.DontRequireReceiver);
			yield break;
		}
		
		// Reset every node: VisitNumber -1 marks it unsettled, Distance -1 unknown, and 99999 is
		// the starting tentative distance of a node no edge has reached yet.
		for (i=0; i<Network.nNodes; i++) 
		{	Network.TreeNodeList[i].VisitNumber=-1;
			Network.TreeNodeList[i].Distance=-1;
			Network.TreeNodeList[i].TentativeDistance = 99999;
		} 
		
		// The source is settled first, at distance 0.
		Network.TreeNodeList[NodeSrc].VisitNumber = 1;
		var CurrentVisitNumber=1;
		CurrNode = NodeSrc;
		Network.TreeNodeList[NodeSrc].Distance = 0;
		Network.TreeNodeList[NodeSrc].TentativeDistance = 0;
		if (traceActive) { Debug.Log("AsyncDijkstraPathFinding will enter while loop..."); };
		while(!bDone) 
		{	UsedCycles++;
			if (UsedCycles>MaxCycles)
			{	PathListResult = new ArrayList();
				PathListResult.Add(NodeSrc);
				PathListResult.Add(NodeDest);
				Solution = PathListResult;
				Seeking = false;	
				other.SendMessage("OnSearchFailed",this, SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			
			// Relax each of the five neighbour slots: a neighbour's tentative distance drops to
			// this node's settled distance plus the edge length when that is smaller. Example:
			// settled distance 10 and edge 4 turn a neighbour's 99999 into 14; a later route worth
			// 12 would replace it.
			if (Network.TreeNodeList[CurrNode].NextNode[0] != -1)
    	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[0]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[0] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[0]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[1] != -1)
   	    	{   Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[1]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[1] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[1]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[2] != -1)
    	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[2]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[2] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[2]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[3] != -1)
      	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[3]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[3] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[3]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[4] != -1)
      	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[4]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[4] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[4]].TentativeDistance );
			} 
			
			// Pick the unsettled node with the smallest non-negative tentative distance. The start
			// value 100999 is above the 99999 reset, so a node no edge has reached can still be
			// picked when nothing better is left. Because the test is <=, the highest index wins a
			// tie.
			var LowestValFound = 100999.0f;
			var LowestNodeFound =0;
			for (i=0; i<Network.nNodes; i++) 
      	    {  	if ( Network.TreeNodeList[i].TentativeDistance <= LowestValFound && Network.TreeNodeList[i].TentativeDistance >= 0 && Network.TreeNodeList[i].VisitNumber < 0 ) 
				{ 	LowestValFound = Network.TreeNodeList[i].TentativeDistance;
					LowestNodeFound = i; 
				}
			}
			// Visit numbers record settling order; later code reads only their sign.
			CurrentVisitNumber++;
			Network.TreeNodeList[LowestNodeFound].VisitNumber = CurrentVisitNumber;
			Network.TreeNodeList[LowestNodeFound].Distance = Network.TreeNodeList[LowestNodeFound].TentativeDistance;
			CurrNode = LowestNodeFound;
			// Settling the destination ends this phase, and its Distance is the route length. This
			// yield is the only frame break in the first phase.
			if (CurrNode == NodeDest) 
			{ 	yield return 0;
				bDone = true;
			} 
			else 
			{ 	bDone = false;
			}
		} //while !bDone
		
		if (traceActive) { Debug.Log("AsyncDijkstraPathFinding exit while loop..."); };
		
		bDone = false;
		// Back-walk: from the destination, step to a settled neighbour whose settled distance plus
		// the connecting edge equals this node's distance. It uses the current node's own outgoing
		// slots, so a route is found back only where each edge used is also listed from its far
		// end.
		CurrNode = NodeDest;
		PathListResult = new ArrayList();
		PathListResult.Add(CurrNode);
		if (traceActive) { Debug.Log("AsyncDijkstraPathFinding will enter second while loop with CurrNode = "+ CurrNode + "..."); };
		// lastNode holds the node a pass started from; a pass that moves nowhere leaves CurrNode
		// equal to it, and the next pass reports the walk as stuck.
		var lastNode = -1;
		while(!bDone) 
		{	UsedCycles++;
			if (UsedCycles>MaxCycles)
			{	PathListResult = new ArrayList();
				PathListResult.Add(NodeSrc);
				PathListResult.Add(NodeDest);
				Solution = PathListResult;
				Seeking = false;	
				other.SendMessage("OnSearchFailed",this, SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			if (traceActive) { Debug.Log( other.name + ". AsyncDijkstraPathFinding inside 2nd. loop CurrNode = "+ CurrNode + ", NodeSrc = " + NodeSrc); };

			// The yield before break lets one more frame pass before Solution is set.
			if (CurrNode == NodeSrc) 
			{	bDone = true;
				yield return 0;
				break;
			}
			
			if (lastNode == CurrNode)
			{	bDone = true;
				Solution = null;
				Seeking = false;	
				other.SendMessage("OnSearchFailed",this, SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			
			lastNode = CurrNode;
			// Distances are compared in hundredths rounded to integers, which absorbs small float
			// error. Example: Distance 14.0 here, 10.0 at the neighbour and edge 4.0 give 400
			// against 400, so the neighbour is taken.
			var distResult = 0;
			// Slots are tried in order 0 to 4; the first match wins and continue starts the next
			// step from it, so among tied shortest routes the lowest slot decides.
			int nextNode0 = Network.TreeNodeList[CurrNode].NextNode[0];
			if (nextNode0 >= 0 ) 
			{ 	if ( Network.TreeNodeList[nextNode0].VisitNumber >= 0 ) 
				{ 	distResult = Mathf.RoundToInt( (Network.TreeNodeList[CurrNode].Distance -  Network.TreeNodeList[nextNode0].Distance)*100);
					if ( distResult == Mathf.RoundToInt(Network.TreeNodeList[CurrNode].Dist[0]*100) ) 
					{	PathListResult.Add( nextNode0 );
						CurrNode = nextNode0;
						if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanned nextNode0...node "+ CurrNode+" added!"); };
						// Each accepted step waits one frame.
						yield return 0;
						continue;
					} 
					else 
					{  if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding. nextNode0 "+
							"[Next0.Dist(" + Network.TreeNodeList[nextNode0].Distance + ") -CurrNode.Dist("+ Network.TreeNodeList[CurrNode].Distance + ")] != CurrNode.Dist0("+Network.TreeNodeList[CurrNode].Dist[0]+")");};
					};
				}
				else
				{	if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding. nextNode0 .VisitNumber < 0!!!");};
				}
			};
			int nextNode1 = Network.TreeNodeList[CurrNode].NextNode[1];
			if (nextNode1 >= 0 ) 
			{  if ( Network.TreeNodeList[nextNode1].VisitNumber >= 0  ) 
				{ 	if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanning nextNode1...");};
					distResult = Mathf.RoundToInt( (Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode1].Distance)*100);
					if ( distResult == Mathf.RoundToInt(Network.TreeNodeList[CurrNode].Dist[1]*100) ) 
					{	PathListResult.Add( nextNode1 );
						CurrNode = nextNode1;
						if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanned nextNode1...node "+ CurrNode+" added!"); };
						yield return 0;
						continue;
					}
				}
				else
				{	if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding. nextNode1 .VisitNumber < 0!!!");};
				}
			};
			int nextNode2 = Network.TreeNodeList[CurrNode].NextNode[2];
			if (nextNode2 >= 0 && Network.TreeNodeList[nextNode2].VisitNumber >= 0 ) 
			{ 	distResult = Mathf.RoundToInt( (Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode2].Distance)*100);
				if ( distResult == Mathf.RoundToInt(Network.TreeNodeList[CurrNode].Dist[2]*100) ) 
				{	PathListResult.Add( nextNode2 );
					CurrNode = nextNode2;
					if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanned nextNode2...node "+ CurrNode+" added!"); };
					yield return 0;
					continue;
				}
			};
			int nextNode3 = Network.TreeNodeList[CurrNode].NextNode[3];	
			if (nextNode3 >= 0 && Network.TreeNodeList[nextNode3].VisitNumber >= 0 ) 
			{ 	distResult = Mathf.RoundToInt( (Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode3].Distance)*100);
				if ( distResult == Mathf.RoundToInt(Network.TreeNodeList[CurrNode].Dist[3]*100) ) 
				{	PathListResult.Add( nextNode3 );
					CurrNode = nextNode3;
					if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanned nextNode3...node "+ CurrNode+" added!"); };
					yield return 0;
					continue;
				}
			};
			int nextNode4 = Network.TreeNodeList[CurrNode].NextNode[4];
			if (nextNode4 >= 0 && Network.TreeNodeList[nextNode4].VisitNumber >= 0 ) 
			{ 	distResult = Mathf.RoundToInt( (Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode4].Distance)*100);
				if ( distResult == Mathf.RoundToInt(Network.TreeNodeList[CurrNode].Dist[4]*100) ) 
				{	PathListResult.Add( nextNode4 );
					CurrNode = nextNode4;
					if (traceActive) { Debug.Log( other.name + ".AsyncDijkstraPathFinding.scanned nextNode4...node "+ CurrNode+" added!"); };
					yield return 0;
					continue;
				}
			}
		} //while CurrNode != NodeSrc
		
		if (traceActive) { Debug.Log("DijkstraPathFinding exit second while loop..."); };
		// The walk adds NodeSrc as the step that reaches it, so the reverse alone puts the list in
		// source-to-destination order.
		PathListResult.Reverse();
		Solution = PathListResult;
		if (traceActive) { Debug.Log("exit AsyncDijkstraPathFinding(NodeSrc:=" + NodeSrc + ", NodeDest:=" + NodeDest + ");" ); };
		Seeking = false;	
		// Sent only after Solution and Seeking are final, so the receiver can read them from the
		// passed instance.
		other.SendMessage("OnSearchCompleted",this, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Same two phases as the coroutine, but in one call with no frame breaks and no cycle limit;
	/// returns true when the walk reaches the source, false when it gets stuck.
	/// </summary>
	bool DijkstraPathFinding(int NodeSrc, int NodeDest)
	{	var bDone = false;
		int CurrNode = 0;
		ArrayList PathListResult;
	
		From = Network.NodeList[NodeSrc];
		To = Network.NodeList[NodeDest];
	
		if (NodeSrc==NodeDest) 
		{	PathListResult = new ArrayList();
			PathListResult.Add(NodeSrc);
			PathListResult.Add(NodeDest);
			return true;
		}
		for (var i=0; i<Network.nNodes; i++) 
		{	Network.TreeNodeList[i].VisitNumber=-1;
			Network.TreeNodeList[i].Distance=-1;
			Network.TreeNodeList[i].TentativeDistance = 99999;
		} 

		Network.TreeNodeList[NodeSrc].VisitNumber = 1;
		var CurrentVisitNumber=1;
		CurrNode = NodeSrc;
		Network.TreeNodeList[NodeSrc].Distance = 0;
		Network.TreeNodeList[NodeSrc].TentativeDistance = 0;
		while(!bDone) 
		{	if (Network.TreeNodeList[CurrNode].NextNode[0] != -1)
    	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[0]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[0] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[0]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[1] != -1)
   	    	{   Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[1]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[1] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[1]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[2] != -1)
    	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[2]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[2] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[2]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[3] != -1)
      	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[3]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[3] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[3]].TentativeDistance );
			} 
			if (Network.TreeNodeList[CurrNode].NextNode[4] != -1)
      	    {  	Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[4]].TentativeDistance = Mathf.Min( Network.TreeNodeList[CurrNode].Dist[4] + Network.TreeNodeList[CurrNode].Distance, Network.TreeNodeList[Network.TreeNodeList[CurrNode].NextNode[4]].TentativeDistance );
			} 
			
			var LowestValFound = 100999.0f;
			var LowestNodeFound =0;
			for (var i=0; i<Network.nNodes; i++) 
      	    {  	if ( Network.TreeNodeList[i].TentativeDistance <= LowestValFound && Network.TreeNodeList[i].TentativeDistance >= 0 && Network.TreeNodeList[i].VisitNumber < 0 ) 
				{ 	LowestValFound = Network.TreeNodeList[i].TentativeDistance;
					LowestNodeFound = i; 
				}
			}
			CurrentVisitNumber++;
			Network.TreeNodeList[LowestNodeFound].VisitNumber = CurrentVisitNumber;
			Network.TreeNodeList[LowestNodeFound].Distance = Network.TreeNodeList[LowestNodeFound].TentativeDistance;
			CurrNode = LowestNodeFound;
			if (CurrNode == NodeDest) 
			{ 	bDone = true;
			} 
			else 
			{ 	bDone = false;
			}
		} //while !bDone
		
		bDone = false;
		CurrNode = NodeDest;
		PathListResult = new ArrayList();
		PathListResult.Add(NodeDest);
		var lastNode = -1;
		while(!bDone) 
		{	if (CurrNode == NodeSrc) 
			{ 	bDone = true;
				break;
			}
			
			// As in the coroutine form: no neighbour matched on the last pass, so the walk is
			// stuck and the search fails.
			if (lastNode == CurrNode)
			{	Solution = null;
				return false;
			}
			lastNode = CurrNode;
			
			int nextNode0 = Network.TreeNodeList[CurrNode].NextNode[0];
			// Here a step matches when the mismatch is under 0.01 in absolute terms, not by
			// rounded hundredths. Example: Distance 14.0, neighbour 10.0 and edge 4.004 leave
			// 0.004, so the step is taken.
			if (nextNode0 >= 0) 
			{ 	if ( Network.TreeNodeList[nextNode0].VisitNumber >= 0 && Mathf.Abs( Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode0].Distance - Network.TreeNodeList[CurrNode].Dist[0]) < 0.01f )
				{	PathListResult.Add( nextNode0 );
					CurrNode = nextNode0;
					continue;
				}
			} 
			
			int nextNode1 = Network.TreeNodeList[CurrNode].NextNode[1];
			if (nextNode1 >= 0 ) 
			{ 	if ( Network.TreeNodeList[nextNode1].VisitNumber >= 0 && Mathf.Abs ( Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode1].Distance - Network.TreeNodeList[CurrNode].Dist[1]) < 0.01f )
				{	PathListResult.Add( nextNode1 );
					CurrNode = nextNode1;
					continue;
				}
			}
			
			int nextNode2 = Network.TreeNodeList[CurrNode].NextNode[2];
			if (nextNode2 >= 0 && Network.TreeNodeList[nextNode2].VisitNumber >= 0 && Mathf.Abs(Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode2].Distance - Network.TreeNodeList[CurrNode].Dist[2]) < 0.01f )
			{	PathListResult.Add( nextNode2 );
				CurrNode = nextNode2;
				continue;
			}

			int nextNode3 = Network.TreeNodeList[CurrNode].NextNode[3];	
			if (nextNode3 >= 0 && Network.TreeNodeList[nextNode3].VisitNumber >= 0 && Mathf.Abs(Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode3].Distance - Network.TreeNodeList[CurrNode].Dist[3]) < 0.01f)
			{	PathListResult.Add( nextNode3 );
				CurrNode = nextNode3;
				continue;
			}

			int nextNode4 = Network.TreeNodeList[CurrNode].NextNode[4];
			if (nextNode4 >= 0 && Network.TreeNodeList[nextNode4].VisitNumber >= 0 && Mathf.Abs(Network.TreeNodeList[CurrNode].Distance - Network.TreeNodeList[nextNode4].Distance - Network.TreeNodeList[CurrNode].Dist[4]) < 0.01f )
			{	PathListResult.Add( nextNode4 );
				CurrNode = nextNode4;
				continue;
			}
		} //while CurrNode != NodeSrc
		
		// The walk adds NodeSrc as the step that reaches it.
		PathListResult.Reverse();
		Solution = PathListResult;
		return true;
	}
	
	/// <summary>
	/// Nearest node by straight-line distance with no obstruction check. The strict &lt; keeps the
	/// lowest index on ties, and 0 comes back when the network has no nodes.
	/// </summary>
	public int ScanForNearestNode( Vector3 v)
	{	var minDist=100000000.0f;
		var nodeResult = 0;
		for (var i=0; i<Network.nNodes; i++) 
		{ 	var temp = Vector3.Distance(Network.NodeList[i], v);
			if (temp < minDist) 
			{ 	minDist = temp;
				nodeResult = i; 
			}
		}
		return nodeResult;
	}
	
	/// <summary>
	/// Like the Vector3 version, but measures from go's centre of mass, or its CharacterController
	/// centre, or its position if it has neither, and skips nodes that are hidden behind an object
	/// tagged WorldSpawn.
	/// </summary>
	public int ScanForNearestNode( GameObject go )
	{	var minDist=100000000.0f;
		var nodeResult = 0;
		var temp=0.0f;
		// Temporary object used as the ray origin and aimed at each candidate with LookAt; it is
		// destroyed before the method returns.
		var RaycastObj = new GameObject("_TempCDijkstraScanner");
		Vector3 offset = Vector3.zero;
		if (go.rigidbody)
		{	offset = go.rigidbody.centerOfMass;
		} else if (go.GetComponent(typeof( UnityEngine.CharacterController )))
		{	offset = (go.GetComponent(typeof( UnityEngine.CharacterController )) as UnityEngine.CharacterController).center;
		}
		RaycastObj.transform.position = go.transform.position + offset;
		// Only nodes closer than the best unblocked one so far are raycast. A blocked node leaves
		// minDist unchanged, so a farther clear node can still win; if every node is blocked the
		// result stays 0.
		for (var i=0; i<Network.nNodes; i++) 
		{ 	temp = Vector3.Distance(Network.NodeList[i], RaycastObj.transform.position);
			if (temp < minDist) 
			{ 	//check if is there a line of sight: do a raycast to check if there's a WorldSpawn obstacle between the pathfindnode to the gameObject/Character:
				RaycastHit hitInfo;
				int raycastLayer=4;
				raycastLayer = ~raycastLayer;//= IgnoreRaycast (internally, ignoreRaycastLayer = 1 << 2)
				RaycastObj.transform.LookAt( Network.NodeList[i] );
				// The ray length is the node distance, so hits beyond the node are ignored. Only
				// the nearest hit is tested, so an untagged object in front of a WorldSpawn one
				// lets the node through.
				if ( Physics.Raycast(RaycastObj.transform.position, RaycastObj.transform.forward, out hitInfo, temp, raycastLayer ) )
				{	if (hitInfo.transform.tag == "WorldSpawn")
					{	continue; //there's a WorldSpawn tagged geometry obstacle between the pathfindnode to the gameObject/Character...ignore this pathfindingNode!
					}
				} 
				//if non-tagged WorldSpawn/geom found, or no geom in the way: route to this PathfindNode as current nearestNode
				minDist = temp;
				nodeResult = i; 
			}
		}
		Object.DestroyImmediate(RaycastObj);
		return nodeResult;
	}
	
	/// <summary>
	/// Farthest node by straight-line distance; starting maxDist at -1 lets node 0 win even at
	/// distance 0.
	/// </summary>
	public int ScanForMostDistantNode( Vector3 v)
	{	var nodeResult =0;
		var maxDist=0.0f;
		var temp=0.0f;
		maxDist = -1.0f;
		for (var i=0; i<Network.nNodes; i++) 
		{ 	temp = Vector3.Distance(Network.NodeList[i],v);
			if (temp > maxDist) 
			{ 	maxDist = temp;
				nodeResult = i; 
			}
		}
		return nodeResult;
	}
	
	public void Stop() 
	{	
	}
	
	/// <summary>
	/// Clears only the result; a coroutine still running sets Solution again when it ends.
	/// </summary>
	public void Kill()
	{	Solution = null;
	}
	
	/// <summary>
	/// Start and End read and write the same fields as From and To.
	/// </summary>
	public Vector3 Start{get{return From;}set{From=value;}}
	public Vector3 End{get{return To;}set{To=value;}}

}
