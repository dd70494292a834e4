/*
 * Loads a waypoint graph from an INI text asset: node positions come from section Nodes and five
 * neighbour slots per node from section Tree, with -1 marking an empty slot. Edge lengths are
 * computed from the positions after loading. CDijkstra reads nNodes, NodeList and TreeNodeList
 * directly, and the component also draws the graph as gizmos in the editor.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/C/Class Path Find Network C#")]
public class CPathFindNetwork : MonoBehaviour {

	[HideInInspector]
	public int nNodes=0;
	[HideInInspector]
	public Vector3[] NodeList;
	[HideInInspector]
	public treeNode_t[] TreeNodeList;
	public TextAsset TreeAsset;
	public Color GizmoColor =Color.yellow;
	public bool AddLabels;
	public int HighlightNode=0;
	public bool ReInit;

	public void Awake()
	{	if (TreeAsset!=null)
		{	InitTree( TreeAsset );
		}
	}
	
	private void InitTree( TextAsset Asset)
	{	
		if (Asset==null)
		{	return;
		}

		var Ini = new CIniFile( Asset );
		// A missing Count key gives an empty string, which int.Parse rejects with an exception.
		nNodes = int.Parse(Ini.ReadIni("Nodes","Count"));
		NodeList = new Vector3[nNodes];
		TreeNodeList = new treeNode_t[nNodes];
		for (var i=0; i<nNodes; ++i)
		{	Vector3 v = new Vector3( 0,0,0 );
			// Each NodeN value must be "x,y,z", and each LeafN value needs at least five
			// comma-separated integers.
			var line = Ini.ReadIni("Nodes", "Node" + i.ToString() );
			var values = line.Split(","[0]);
			v.x = System.Single.Parse(values[0]);
			v.y = System.Single.Parse(values[1]);
			v.z = System.Single.Parse(values[2]);
			NodeList[i] = v;
			TreeNodeList[i].CurrNode = i;
			TreeNodeList[i].NextNode = new int[5];
			TreeNodeList[i].Dist = new float[5];
			line = Ini.ReadIni("Tree","Leaf" + i.ToString());
			var lineValues = line.Split(","[0]);
			for ( var j=0; j<5; ++j)
			{	TreeNodeList[i].NextNode[j] = int.Parse(lineValues[j]);
			}
		}
		
		// Used only when AddLabels is set; each label is placed 10 units above its node.
		var AdventuraObject = (FindObjectOfType(typeof(CAventura))) as CAventura;
		for ( var i=0; i<nNodes; ++i )
		{	if (AddLabels)
			{	var pos=NodeList[i];
				pos.y+=10;
				var go = Instantiate( AdventuraObject.TDTextTemplate, pos, Quaternion.identity ) as GameObject;
				var mesh = go.GetComponent(typeof( TextMesh ))as TextMesh;
				mesh.text = i.ToString();
			}
			for ( var j=0; j<5; ++j )
			{	if ( TreeNodeList[i].NextNode[j] != -1 ) 
				{	TreeNodeList[i].Dist[j] = Vector3.Distance( NodeList[TreeNodeList[i].NextNode[j]], NodeList[TreeNodeList[i].CurrNode]);
				}
			}
		}
	}
	
	public void OnDrawGizmos() 
	{	if (NodeList==null)
		{	InitTree( TreeAsset );
		}
		// ReInit works as an inspector switch: setting it reloads the asset at the next gizmo draw
		// and then clears itself.
		if (ReInit)
		{	ReInit=false;
			nNodes = 0;
			NodeList = null;
			InitTree( TreeAsset );
		}
		DrawGizmos();
	}
	
	public void DrawGizmos() 
	{	Gizmos.color = GizmoColor;
		if (nNodes>0)
		{	for (var i=0; i<nNodes; ++i)
			{	Gizmos.DrawWireSphere(NodeList[i], 10);
				for ( var k=0; k<5; ++k )
				{	if ( TreeNodeList[i].NextNode[k] > -1 ) 
					{	var p0 = NodeList[i];
						var p1 = NodeList[TreeNodeList[i].NextNode[k]];
						// Shifting the ends by -5 and +5 on each axis keeps the two directions of
						// a two-way edge from drawing on the same line.
						p0.x -= 5;
						p0.y -= 5;
						p0.z -= 5;
						p1.x += 5;
						p1.y += 5;
						p1.z += 5;
						Gizmos.DrawLine(p0,p1);
					}
				}
			}
			Gizmos.color = Color.red;
			Gizmos.DrawSphere( NodeList[HighlightNode],14);
		}
	}
}
