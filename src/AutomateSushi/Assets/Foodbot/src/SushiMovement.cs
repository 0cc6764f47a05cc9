/*
 * Turns named marker positions into movement paths and converts a start and end point into a
 * waypoint list. AddMoveNode keeps every marker for name lookup and files non-LOC markers into
 * five id-sorted path lists parsed from the name. CalculateNodeRoute walks one of those lists; for
 * other route ids it routes around the closed ring formed by list 1, which needs CreateNodeData to
 * have run after all markers were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameName.Serializable;

public class SushiMovement : MonoBehaviour
{
    public static SushiMovement instance;

    /// <summary>
    /// One marker: its name, its id within its path (0 in position_nodes) and its world position.
    /// </summary>
    public class MOVENODEDEF
    {
        public MOVENODEDEF(string p_name, int p_id, Vector3 p_pos)
        {
            name = p_name;
            id = p_id;
            pos = p_pos;
        }
        public string name;
        public int id;
        public Vector3 pos;
    }

    // Helper to sort MOVENODEDEFs by id
    public class MoveNodeIDSort : IComparer<MOVENODEDEF>
    {
        public int Compare(MOVENODEDEF a, MOVENODEDEF b)
        {
            if (a.id > b.id) return 1;
            if (a.id < b.id) return -1;
            else return 0;
        }
    }

    /// <summary>
    /// Every registered marker, LOC ones included, searched by exact name.
    /// </summary>
    List<MOVENODEDEF> position_nodes = new List<MOVENODEDEF>();
    /// <summary>
    /// Path lists 1 to 5, each kept sorted by id; list 1 also forms the closed ring used by
    /// CreateRoute.
    /// </summary>
    List<MOVENODEDEF> movement_nodes_1 = new List<MOVENODEDEF>();
    List<MOVENODEDEF> movement_nodes_2 = new List<MOVENODEDEF>();
    List<MOVENODEDEF> movement_nodes_3 = new List<MOVENODEDEF>();
	List<MOVENODEDEF> movement_nodes_4 = new List<MOVENODEDEF>();
	List<MOVENODEDEF> movement_nodes_5 = new List<MOVENODEDEF>();

	/// <summary>
	/// Set by CreateNodeData to the list 1 count and the count plus one.
	/// </summary>
	int start_index = 0;
	int end_index = 0;
	/// <summary>
	/// node_dist[i] holds the squared planar length of ring edge i to i+1, plus two spare slots.
	/// </summary>
	float[] node_dist = null;

    void Awake()
    {
        instance = this;
    }

    public void AddMoveNode(string name, Vector3 node)
    {
        MOVENODEDEF pos_node = new MOVENODEDEF(name, 0, node);
        position_nodes.Add(pos_node);

        // if it's a LOC node then don't add it to the other lists
        if (string.CompareOrdinal(name, 0, "LOC", 0, 3) != 0)
        {
            // Non-LOC names need at least nine characters: character 5 picks the path, and
            // characters 7 and 8 form a two-digit id.
            char chr = name[5];
            char chr2 = name[7];
            // Subtracting 48 turns an ASCII digit into its value, so '1' and '4' give id 1 * 10 +
            // 4 = 14.
            int IDnum = ((int)chr2 - 48) * 10;
            chr2 = name[8];
            IDnum += (int)chr2 - 48;
            MOVENODEDEF move_node = new MOVENODEDEF(name, IDnum, node);
            switch (chr)
            {
                case '1':
                    movement_nodes_1.Add(move_node);
                    // Re-sorting on each add keeps the list in id order whatever order the markers
                    // register in.
                    movement_nodes_1.Sort(new MoveNodeIDSort());
                    break;
                case '2':
                    movement_nodes_2.Add(move_node);
                    movement_nodes_2.Sort(new MoveNodeIDSort());
                    break;
                case '3':
                    movement_nodes_3.Add(move_node);
                    movement_nodes_3.Sort(new MoveNodeIDSort());
                    break;
				case '4':
					movement_nodes_4.Add(move_node);
					movement_nodes_4.Sort(new MoveNodeIDSort());
					break;
				case '5':
					movement_nodes_5.Add(move_node);
					movement_nodes_5.Sort(new MoveNodeIDSort());
					break;
            }
        }
    }

    /// <summary>
    /// Returns the first exact name match, or Vector3.zero when none matches, which cannot be told
    /// apart from a marker at the origin.
    /// </summary>
    public Vector3 GetMoveNode(string name)
    {
        Vector3 pos = Vector3.zero;
        int imax = position_nodes.Count;

        for (int i = 0; i < imax; i++)
        {
            if (string.Compare(name, position_nodes[i].name) == 0)
            {
                pos = position_nodes[i].pos;
                break;
            }
        }

        return pos;
    }

    public void SortMoveNodes()
    {
		movement_nodes_1.Sort(new MoveNodeIDSort());
		movement_nodes_2.Sort(new MoveNodeIDSort());
		movement_nodes_3.Sort(new MoveNodeIDSort());
		movement_nodes_4.Sort(new MoveNodeIDSort());
		movement_nodes_5.Sort(new MoveNodeIDSort());
    }

	/// <summary>
	/// position_nodes is kept, so name lookups still work after clearing.
	/// </summary>
	public void ClearMoveNodes()
	{
		movement_nodes_1.Clear();
		movement_nodes_2.Clear();
		movement_nodes_3.Clear();
		movement_nodes_4.Clear();
		movement_nodes_5.Clear();

	}

	/// <summary>
	/// Must run after all markers are added and before CreateRoute, which reads node_dist.
	/// </summary>
	public void CreateNodeData()
	{
		SortMoveNodes();

		int imax = movement_nodes_1.Count;
		Vector2 dist;
		start_index = imax;
		end_index = imax + 1;
		node_dist = new float[imax+2];

		for (int i = 0; i < imax; i++)
		{
			int j = (i + 1) % imax;
			// Assigning to a Vector2 drops z, so nodes at (0,0,5) and (3,4,1) give 25; the modulo
			// pairs the last node with node 0.
			dist = movement_nodes_1[i].pos - movement_nodes_1[j].pos;
			node_dist[i] = dist.sqrMagnitude;
		}
	}

	void AddTempNodeData(Vector3 start_node, Vector3 end_node)
	{
		MOVENODEDEF tempNode1 = new MOVENODEDEF(string.Empty, start_index, start_node);
		movement_nodes_1.Add(tempNode1);

		MOVENODEDEF tempNode2 = new MOVENODEDEF(string.Empty, end_index, end_node);
		movement_nodes_1.Add(tempNode2);

		int imax = movement_nodes_1.Count;

		bool b1isect = false;
		Vector2 isect1 = new Vector2(0, 0);
		bool b2isect = false;
		Vector2 isect2 = new Vector2(0, 0);
		for (int i = 0; i < imax; i++)
		{
			int j = (i + 1) % imax;
			bool bIntersect;

			if (!b1isect)
			{
				bIntersect = findIntersection(movement_nodes_1[start_index].pos, movement_nodes_1[end_index].pos,
				movement_nodes_1[i].pos, movement_nodes_1[j].pos, ref isect1);

				if (bIntersect)
				{
					b1isect = true;
				}
			}
			else
			if (!b2isect)
			{
				bIntersect = findIntersection(movement_nodes_1[start_index].pos, movement_nodes_1[end_index].pos,
						movement_nodes_1[i].pos, movement_nodes_1[j].pos, ref isect2);

				if (bIntersect)
				{
					b2isect = true;
				}
			}
		}

	}

	bool IsApproximately(float a, float b, float tolerance)
	{
		return Mathf.Abs(a - b) < tolerance;
	}

	/// <summary>
	/// Routes around ring list 1 by testing the straight start-to-end segment against each ring
	/// edge. Two crossings follow the shorter side of the ring, one crossing stops at that
	/// crossing, and none goes straight to end_node.
	/// </summary>
	void CreateRoute(Vector3 start_node, Vector3 end_node, List<Vector3> node_route)
	{
		bool b1isect = false;
		int t1 = 0;
		int t2 = 0;
		Vector2 isect1 = new Vector2(0, 0);
		float z1 = 0;

		bool b2isect = false;
		int t3 = 0;
		int t4 = 0;
		Vector2 isect2 = new Vector2(0, 0);
		float z2 = 0;
		bool bclockwise = true;

		Vector2 over;
		Vector2 dist;
		int imax = movement_nodes_1.Count;
		// Only the first two crossed edges are kept, as endpoint pairs t1,t2 and t3,t4.
		for (int i = 0; i < imax; i++)
		{
			int j = (i + 1) % imax;
			bool bIntersect;

			if (!b1isect)
			{
				bIntersect = findIntersection(start_node, end_node,
				movement_nodes_1[i].pos, movement_nodes_1[j].pos, ref isect1);

				if (bIntersect)
				{
					t1 = i;
					t2 = j;
					// The crossing takes the mean z of the edge's ends; for example, ends at 2 and
					// 4 give 3.
					z1 = (movement_nodes_1[i].pos.z + movement_nodes_1[j].pos.z)/2;
					b1isect = true;
				}
			}
			else
			if (!b2isect)
			{
				bIntersect = findIntersection(start_node, end_node,
						movement_nodes_1[i].pos, movement_nodes_1[j].pos, ref isect2);

				if (bIntersect)
				{
					t3 = i;
					t4 = j;
					z2 = (movement_nodes_1[i].pos.z + movement_nodes_1[j].pos.z) / 2;
					b2isect = true;
				}
			}
			Vector3 node1 = movement_nodes_1[i].pos;
			Vector3 node2 = movement_nodes_1[j].pos;
			Vector3 node3 = end_node;
			node1.z = 0;
			node2.z = 0;
			node3.z = 0;

			Vector3 edgeVector = node2 - node1;
			// (-y, x) is the edge's left normal, so a positive dot product means end_node lies
			// left of that edge; any one such edge clears bclockwise.
			Vector3 normal = new Vector3(-edgeVector.y, edgeVector.x, 0);

			float turning = Vector3.Dot(node3 - node1, normal);
			if (turning > 0)
				bclockwise = false;
		}

		if (b1isect && b2isect)
		{
			over = isect1 - (Vector2)start_node;
			dist = isect2 - (Vector2)start_node;

			// Swapping makes t1 and isect1 the crossing nearer start_node.
			if (over.sqrMagnitude > dist.sqrMagnitude)
			{
				// swap nodes
				int tt1 = t1;
				int tt2 = t2;
				Vector2 tt3 = isect1;

				t1 = t3;
				t2 = t4;
				isect1 = isect2;

				t3 = tt1;
				t4 = tt2;
				isect2 = tt3;
			}

			int icur = t1;
			float node_dist_1 = 0;
			float node_dist_2 = 0;
			// Sums squared edge lengths forward from t1 to t3, then from t3 round to t1, which
			// leaves icur back at t1.
			while(icur != t3)
			{
				node_dist_1 += node_dist[icur];
				icur = (icur + 1) % imax;
			}

			while (icur != t1)
			{
				node_dist_2 += node_dist[icur];
				icur = (icur + 1) % imax;
			}

			// top work
			if (node_dist_1 < node_dist_2)
			{
				// Adds t1+1 through t3 inclusive; for example, with 6 nodes, t1 = 4 and t3 = 1
				// give nodes 5, 0 and 1.
				icur = (icur + 1) % imax;
				while(true)
				{
					node_route.Add(movement_nodes_1[icur].pos);
					if (icur == t3)
					{
						break;
					}
					icur = (icur + 1) % imax;
				}
			}
			else // bottom work
			{
				// Adds t1 and steps backward with wrap-around, stopping at t3 without adding it.
				while(true)
				{
					if (icur != t3)
					{
						node_route.Add(movement_nodes_1[icur].pos);
						icur--;
						if (icur < 0)
						{
							icur += imax;
						}
					}
					else
					{
						break;
					}
				}
			}
			node_route.Add(end_node);

		}
		else // add the intersection
			if (b1isect || b2isect)
			{
				// One crossing: if it lies within squared distance 0.1 of start_node, bclockwise
				// picks start_node (true) or end_node; otherwise the crossing itself becomes the
				// waypoint.
				Vector3 intersect;
				if(b1isect)
				{
					over = isect1 - (Vector2)start_node;

					if(IsApproximately(over.sqrMagnitude, 0, 0.1f))
					{
						if(bclockwise)
							intersect = start_node;
						else
							intersect = end_node;
					}
					else
					{
						intersect = isect1;
						intersect.z = z1;
					}
				}
				else
				{
					dist = isect2 - (Vector2)start_node;

					if(Mathf.Approximately(dist.sqrMagnitude, 0))
					{
						if (bclockwise)
							intersect = start_node;
						else
							intersect = end_node;
					}
					else
					{
						intersect = isect2;
						intersect.z = z2;
					}
				}
				node_route.Add(intersect);
			}
			else
			{
				node_route.Add(end_node);
			}
	}

	/// <summary>
	/// Appends path nodes from just after the node nearest start_node (t1) up to the node nearest
	/// end_node (t2), walking in whichever index direction leads there. If both are the same node,
	/// only that node is added. Trim 1 and 2 drop some nodes, as the cases below show.
	/// </summary>
	void CreatePathRoute(Vector3 start_node, Vector3 end_node, List<MOVENODEDEF> path, List<Vector3> node_route, int trim)
	{
		Vector2 dist;
		int t1 = -1;
		int t2 = -1;
		// Only nodes within squared planar distance 1,000,000 qualify, so path must be non-empty
		// and hold such a node for each point; ties keep the lower index.
		float min1Dist = 1000000;
		float min2Dist = 1000000;
		int imax = path.Count;
		for (int i = 0; i < imax; i++)
		{
			dist = start_node - path[i].pos;
			if (min1Dist > dist.sqrMagnitude)
			{
				t1 = i;
				min1Dist = dist.sqrMagnitude;
			}

			dist = end_node - path[i].pos;
			if (min2Dist > dist.sqrMagnitude)
			{
				t2 = i;
				min2Dist = dist.sqrMagnitude;
			}
		}

		// Follow the path between the nodes nearest to start and target
		if (t1 != t2)
		{
			if (t1 < t2)
			{
                switch (trim)
                {
                    case 1:
                        // Trim 1 keeps only indices 10 and up, plus t2; for example, t1 = 2 and t2
                        // = 12 add 10, 11 and 12.
                        for (int i = t1 + 1; i <= t2; i++)
                        {
                            //  trim plates from ending node
                            if(i >= 10  || i == t2)
                                node_route.Add(path[i].pos);
                        }
                        break;
                    case 2:
                        // Trim 2 adds only t2 when going from below 4 to node 5 or to another node
                        // below 4; t1 = 4 and t2 = 7 add 5, 6 and 7.
                        if (t1 < 4 && t2 == 5)
                            //  trim after zSushiLocation_0_1 node if ending location is zSushiLocation_0_1
                            node_route.Add(path[t2].pos);
                        //  trim outside loop for last 3 nodes if ending location is north load node
                        else if (t1 < 4 && t2 < 4)
                            node_route.Add(path[t2].pos);
                        else
                        {
                            for (int i = t1 + 1; i <= t2; i++)
                            {
                                node_route.Add(path[i].pos);
                            }
                        }
                    break;
                    default:
                        // For example, t1 = 2 and t2 = 5 add nodes 3, 4 and 5.
                        for (int i = t1 + 1; i <= t2; i++)
                        {
                            node_route.Add(path[i].pos);
                        }
                    break;
                }
			}
			else
			{
                switch (trim)
                {
                    case 1:
                        for (int i = t1 - 1; i >= t2; i--)
                        {
                            //  trim plates from ending node
                            if (i >= 10 || i == t2)
                                node_route.Add(path[i].pos);
                        }
                        break;
                    case 2:
                        // Backward trim 2 adds only t2 when coming from node 6, or from below 4,
                        // to a node below 4.
                        if (t1 == 6 && t2 < 4)
                            //  trim after zSushiLocation_0_1 node if ending location is zSushiLocation_0_1
                            node_route.Add(path[t2].pos);
                        //  trim outside loop for last 3 nodes if ending location is north load node or came from north spawn point
                        else if (t1 < 4 && t2 < 4)
                            node_route.Add(path[t2].pos);
                        else
                        {
                            for (int i = t1 - 1; i >= t2; i--)
                            {
                                node_route.Add(path[i].pos);
                            }
                        }
                    break;
                    default:
                        for (int i = t1 - 1; i >= t2; i--)
                        {
                            node_route.Add(path[i].pos);
                        }
                    break;
                }
			}
		}
		else
			node_route.Add(path[t2].pos);
	}

	/// <summary>
	/// Appends to node_route without clearing it. Ids 1 to 3 walk their own paths, ids 4 and 5 walk
	/// paths 4 and 5 with trim 1 and 2, and id 6 walks path 4 untrimmed.
	/// </summary>
	public void CalculateNodeRoute(Vector3 start_pos, Vector3 end_pos, int route_id, List<Vector3> node_route)
	{
        switch (route_id)
        {
            case 1:
                CreatePathRoute(start_pos, end_pos, movement_nodes_1, node_route, 0);
                break;
            case 2:
                CreatePathRoute(start_pos, end_pos, movement_nodes_2, node_route, 0);
                break;
            case 3:
                CreatePathRoute(start_pos, end_pos, movement_nodes_3, node_route, 0);
                break;
            case 4:
                CreatePathRoute(start_pos, end_pos, movement_nodes_4, node_route, 1);
                break;
            case 5:
                CreatePathRoute(start_pos, end_pos, movement_nodes_5, node_route, 2);
                break;
			case 6:
			     CreatePathRoute(start_pos, end_pos, movement_nodes_4, node_route, 0);
			break;
            default:

                // Other ids route around ring list 1, except for a direct move when the juice game
                // is active and the level has no chocolate, cream or decoration available.
                SushiInfo gSushiInfo = SushiInfo.instance;
                SushiInit gSushiInit = SushiInit.instance;
                SushiLevelDef gSushiLevelDef = SushiLevelDef.instance;
                int level = gSushiInit.GetCurrentLevel();
                SushiManager.GENINFODEF gen_data = gSushiLevelDef.GetLevelInfo(level);

                if (gSushiInfo.JuiceGameActive && 
                    gen_data.chocolate_available == 0 &&
                    gen_data.cream_available == 0 &&
                    gen_data.decoration_available == 0)
                {
                    node_route.Add(end_pos);
                }
                else
                {
				    CreateRoute(start_pos, end_pos, node_route);
                }
            break;
        }
	}


	/// <summary>
	/// Intersects the lines through p1-p2 and p3-p4, writes the point to pt, and returns true only
	/// if it lies on both segments; z is dropped. For example, (0,0)-(2,0) against (1,-1)-(1,1)
	/// gives CtmpDet 4, t1 0.5 and pt (1,0).
	/// </summary>
	bool findIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 pt)
	{
		double epsilon = 0.01;
		float dX1, dY1, dX2, dY2, d1, d2;
		float t1;

		dX1 = p2.x - p1.x;
		dY1 = p2.y - p1.y;
		dX2 = p4.x - p3.x;
		dY2 = p4.y - p3.y;

		float offX = p1.x - p3.x;
		float offY = p1.y - p3.y;

		d1 = Mathf.Sqrt(dX1 * dX1 + dY1 * dY1);
		d2 = Mathf.Sqrt(dX2 * dX2 + dY2 * dY2);

		float dotProd = dX1 * dX2 + dY1 * dY2;

		float chkParallel = dotProd / (d1 * d2);
		// Only exactly parallel or opposite directions are rejected here.
		if(Mathf.Abs(chkParallel) == 1)
		{
			return false;
		}

		float CtmpDet;
		float tMax;
		float tMin;

		CtmpDet = dY2 * dX1 - dX2 * dY1;
		t1 = (dX2 * offY - dY2 * offX) / CtmpDet;

		pt.x = p1.x + t1 * dX1;
		pt.y = p1.y + t1 * dY1;

		dX1 = pt.x - p1.x;
		dX2 = pt.x - p2.x;
		dY1 = pt.y - p1.y;
		dY2 = pt.y - p2.y;
		// pt lies on p1-p2 when its distances to both ends sum to d1 within 0.01; in the example,
		// 1 + 1 = 2.
		tMax = Mathf.Sqrt(dX1 * dX1 + dY1 * dY1) + Mathf.Sqrt(dX2 * dX2 + dY2 * dY2);

		dX1 = pt.x - p3.x;
		dX2 = pt.x - p4.x;
		dY1 = pt.y - p3.y;
		dY2 = pt.y - p4.y;
		tMin = Mathf.Sqrt(dX1 * dX1 + dY1 * dY1) + Mathf.Sqrt(dX2 * dX2 + dY2 * dY2);

		if(Mathf.Abs(d1-tMax)>epsilon || Mathf.Abs(d2-tMin)>epsilon)
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// Steps x and y toward target by speed, snapping an axis once it is closer than its step, and
	/// leaves z untouched. For example, x moving from 0 toward 1 at speed 0.3 goes 0.3, 0.6, 0.9
	/// and then snaps to 1. Returns true when both axes snap in one call.
	/// </summary>
	public bool MoveTowards(ref Vector3 position, ref Vector3 target, ref Vector3 speed)
	{
		bool bX = false;
		bool bY = false;

		if (IsApproximately(position.x, target.x, speed.x))
		{
			position.x = target.x;
			bX = true;
		}
		else if (position.x > target.x)
		{
			position.x -= speed.x;
		}
		else
		{
			position.x += speed.x;
		}

		if (IsApproximately(position.y, target.y, speed.y))
		{
			position.y = target.y;
			bY = true;
		}
		else if (position.y > target.y)
		{
			position.y -= speed.y;
		}
		else
		{
			position.y += speed.y;
		}

		return bX && bY;

	}

}
