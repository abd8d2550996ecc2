/// <summary>
/// At Start, draws two connectors for each node in the manager, one to its first target object and
/// one to its second. Each connector is three copies of linkPrefab at the node's height, parented
/// under this object. Together they form a bent path. A straight piece runs from the node to the
/// midpoint along the node's main axis, a cross piece spans the sideways gap at that midpoint, and
/// a second straight piece runs from the midpoint on to the target. Vertical nodes run along z, the
/// rest along x.
/// </summary>
[System.Serializable]
public class LinkManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject linkPrefab;
	public worldManager manager;

	public virtual void Start()
	{
		foreach (NodeManager node in manager.nodes)
		{
			// targetObject1 and targetObject2 are both read, so every listed node needs them set;
			// targetObject3 gets no connector here.
			SpawnLink(node, node.targetObject1.gameObject.transform.position);
			SpawnLink(node, node.targetObject2.gameObject.transform.position);
		}
	}

	public virtual void SpawnLink(NodeManager node, UnityEngine.Vector3 endPos)
	{
		var startPos = node.gameObject.transform.position;
		var link = UnityEngine.Object.Instantiate(linkPrefab, startPos, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		// The cross piece is centred halfway between the node and target on both horizontal axes,
		// at the node's height.
		var diag = UnityEngine.Object.Instantiate(linkPrefab, new UnityEngine.Vector3((startPos.x + endPos.x) / 2, startPos.y, (startPos.z + endPos.z) / 2), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		// The target end keeps the node's y, so all three pieces lie in one horizontal plane.
		var link2 = UnityEngine.Object.Instantiate(linkPrefab, new UnityEngine.Vector3(endPos.x, startPos.y, endPos.z), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
		var midpoint = 0f;
		if (node.vertical)
		{
			// Example: node z 0 and target z 10 give a midpoint of 5. The first piece is centred
			// at z 2.5 and its z scale becomes 5 plus the prefab's own depth, so it overlaps the
			// corner.
			midpoint = (startPos.z + endPos.z) / 2;
			var linkZ = (startPos.z + midpoint) / 2;
			var linkPos = link.transform.position;
			linkPos.z = linkZ;
			link.transform.position = linkPos;
			var linkLength = UnityEngine.Mathf.Abs(midpoint - startPos.z) + link.transform.localScale.z;
			var linkScale = link.transform.localScale;
			linkScale.z = linkLength;
			link.transform.localScale = linkScale;
			// Only the z scale is stretched. LookAt then turns the piece's local z toward the
			// node's x at the midpoint, so the stretch lies along x across the gap between the two
			// x values.
			var diagLength = UnityEngine.Mathf.Abs(startPos.x - endPos.x) + diag.transform.localScale.x / 2;
			var diagScale = diag.transform.localScale;
			diagScale.z = diagLength;
			diag.transform.localScale = diagScale;
			diag.transform.LookAt(new UnityEngine.Vector3(startPos.x, startPos.y, midpoint));
			var link2Z = (endPos.z + midpoint) / 2;
			var link2Pos = link2.transform.position;
			link2Pos.z = link2Z;
			link2.transform.position = link2Pos;
			var link2Length = UnityEngine.Mathf.Abs(endPos.z - midpoint) + link2.transform.localScale.z;
			var link2Scale = link2.transform.localScale;
			link2Scale.z = link2Length;
			link2.transform.localScale = link2Scale;
		}
		else
		{
			// Same layout with x and z swapped: the straight pieces run along x and the cross
			// piece along z.
			midpoint = (startPos.x + endPos.x) / 2;
			var linkX = (startPos.x + midpoint) / 2;
			var linkPos = link.transform.position;
			linkPos.x = linkX;
			link.transform.position = linkPos;
			var linkLength = UnityEngine.Mathf.Abs(midpoint - startPos.x) + link.transform.localScale.x;
			var linkScale = link.transform.localScale;
			linkScale.x = linkLength;
			link.transform.localScale = linkScale;
			var diagLength = UnityEngine.Mathf.Abs(startPos.z - endPos.z) + diag.transform.localScale.z / 2;
			var diagScale = diag.transform.localScale;
			diagScale.z = diagLength;
			diag.transform.localScale = diagScale;
			diag.transform.LookAt(new UnityEngine.Vector3(midpoint, startPos.y, startPos.z));
			var link2X = (endPos.x + midpoint) / 2;
			var link2Pos = link2.transform.position;
			link2Pos.x = link2X;
			link2.transform.position = link2Pos;
			var link2Length = UnityEngine.Mathf.Abs(endPos.x - midpoint) + link2.transform.localScale.x;
			var link2Scale = link2.transform.localScale;
			link2Scale.x = link2Length;
			link2.transform.localScale = link2Scale;
		}
		// Parenting is done after sizing; setting parent keeps world position, so the pieces stay
		// where they were placed.
		link.transform.parent = transform;
		diag.transform.parent = transform;
		link2.transform.parent = transform;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
