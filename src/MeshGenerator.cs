/*
 * Builds a soft-body blob. The mesh is a fan of one centre vertex plus m_NumOfOutsideVertices rim
 * vertices on a circle, with a child node object spawned at each rim vertex. Spring joints tie
 * each node to the corners of a square on this body's Rigidbody2D and to its ring neighbour, and
 * the eyes and mouth are pulled onto anchors by zero-length springs. Each frame, the rim vertices,
 * UVs and trigger collider are rebuilt from where physics has moved the nodes. CreateShape must
 * run before UpdateMesh, because it allocates the arrays and nodes that UpdateMesh reads.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshGenerator : MonoBehaviour
{
    public float m_Radius = 1f;
    public int m_NumOfOutsideVertices = 4;
    public float m_blobNodeDampingRatio = 1f;
    public float m_blobNodeFrequency = 15f;
    public float m_faceDampingRatio = 1f;
    public float m_faceFrequency = 15f;

    public PolygonCollider2D m_BlobCollider;
    public GameObject m_BlobNode;
    public GameObject m_leftEyePrefab;
    public GameObject m_rightEyePrefab;
    public GameObject m_mouthPrefab;

    public Renderer m_Renderer;
    public string m_SortingLayer;
    public int m_SortingOrderInLayer;
    public float m_innerBlobBoxDimensions;
    public float m_mouthVerticalDisplacement;


    Mesh mesh;

    /// <summary>
    /// Rim count plus one for the centre. Index 0 of the vertex and UV arrays is the centre, and
    /// m_blobNodes[0] stays empty.
    /// </summary>
    int m_NumOfVertices = 0;
    float m_AngleBetweenVertices = 0f;

    GameObject m_leftEye;
    GameObject m_rightEye;
    GameObject m_mouth;

    GameObject[] m_blobNodes;
    Vector3[] m_Vertices;
    Vector2[] m_Vertices2D;
    Vector2[] m_meshUVs;
    int[] m_Triangles;

    // Start is called before the first frame update
    void Start()
    {
        m_NumOfVertices = m_NumOfOutsideVertices + 1;
        // For example, 4 rim vertices gives 90 degrees between neighbours.
        m_AngleBetweenVertices = 360f / m_NumOfOutsideVertices;
        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
        // Added at runtime and stored over whatever the field held, so it is this new collider
        // that follows the rim.
        m_BlobCollider = gameObject.AddComponent<PolygonCollider2D>();
        CreateShape();
        UpdateMesh();
        SetSortingLayer();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBlobNodes();
        UpdateMesh();

    }

    void CreateShape()
    {
        // Rim vertices start at the top at distance m_Radius and are rotated about Vector3.back,
        // which turns them clockwise; with 4 rim vertices they sit at top, right, bottom and left.
        Vector3 cursorPosition = new Vector3(0, m_Radius, 0);

        m_Vertices = new Vector3[m_NumOfVertices];
        m_Vertices2D = new Vector2[m_NumOfOutsideVertices];
        m_meshUVs = new Vector2[m_NumOfVertices];
        m_blobNodes = new GameObject[m_NumOfVertices];

        for (int i = 0; i < m_NumOfVertices; i++)
        {
            if (i == 0)
            {
                m_Vertices[i] = new Vector3(0, 0, 0);
                m_meshUVs[i] = new Vector2(0.5f, 0.5f);
            }
            else
            {
                m_Vertices[i] = Quaternion.AngleAxis(m_AngleBetweenVertices * (i - 1), Vector3.back) * cursorPosition;
                m_Vertices2D[i - 1] = m_Vertices[i - 1];
                // The vertex is local to this body, so the node spawns offset from its position.
                GameObject blobNode = Instantiate(m_BlobNode, transform.position + m_Vertices[i], Quaternion.identity, transform);
                blobNode.transform.SetParent(gameObject.transform);
                // The UV maps each vertex direction onto a circle of radius 0.5 around the texture
                // centre, so the image fits a round outline whatever m_Radius is; the top vertex
                // gets (0.5, 1).
                m_meshUVs[i] = m_Vertices[i];
                m_meshUVs[i].Normalize();
                m_meshUVs[i] *= new Vector2(0.5f, 0.5f);
                m_meshUVs[i] += new Vector2(0.5f, 0.5f);
                m_blobNodes[i] = blobNode;
            }

        }
        // Runs after every node exists, since the ring springs connect each node to its neighbour.
        AddFace();
        AddSpringJoints();

        // Fan triangulation around the centre. With 4 rim vertices the triangles are (0,1,2),
        // (0,2,3), (0,3,4) and (0,4,1), the last wrapping back to vertex 1.
        m_Triangles = new int[m_NumOfOutsideVertices * 3];

        for (int i = 0; i < m_NumOfOutsideVertices; i++)
        {
            m_Triangles[i * 3] = 0;
            m_Triangles[i * 3 + 1] = i + 1;
            if (i + 1 == m_NumOfOutsideVertices)
            {
                m_Triangles[i * 3 + 2] = 1;
            }
            else
            {
                m_Triangles[i * 3 + 2] = i + 2;
            }
        }
        m_BlobCollider.points = m_Vertices2D;
    }

    void UpdateBlobNodes()
    {
        // Because this runs every frame, damping and frequency can be tuned during play. The face
        // springs are not touched here and keep the values set at creation.
        for (int i = 1; i < m_NumOfVertices; i++)
        {
            // Every spring of the node, its four corners and its neighbours, takes the current values.
            SpringJoint2D[] sj = m_blobNodes[i].GetComponents<SpringJoint2D>();
            for (int j = 0; j < sj.Length; j++)
            {
                sj[j].dampingRatio = m_blobNodeDampingRatio;
                sj[j].frequency = m_blobNodeFrequency;
            }
        }
    }
    void UpdateMesh()
    {
        // Set the first vertex of the blob to the blob's own position
        m_Vertices[0] = gameObject.transform.InverseTransformPoint(gameObject.transform.position);
        for (int i = 1; i < m_NumOfVertices; i++)
        {
            // Calculate the corresponding vertice position from the transform of the position of the blob node connected
            m_Vertices[i] = gameObject.transform.InverseTransformPoint(m_blobNodes[i].transform.position);
            // Generate UV, for sprite image
            m_meshUVs[i] = m_Vertices[i];
            m_meshUVs[i].Normalize();
            m_meshUVs[i] *= new Vector2(0.5f, 0.5f);
            m_meshUVs[i] += new Vector2(0.5f, 0.5f);
        }

        // The collider takes only the rim vertices, in ring order, so it outlines the deformed
        // blob and leaves out the centre.
        for (int i = 0; i < m_NumOfOutsideVertices; i++)
        {
            m_Vertices2D[i] = new Vector2(m_Vertices[i + 1].x, m_Vertices[i + 1].y);
        }

        // Set the polygon collider 2D
        m_BlobCollider.points = m_Vertices2D;
        m_BlobCollider.enabled = true;
        // Keeps the collider a trigger, so overlaps with it are reported as trigger events rather
        // than solid contacts.
        m_BlobCollider.isTrigger = true;
        // Clear the mesh to recalculate
        mesh.Clear();
        // Set the triangles and vertices
        mesh.vertices = m_Vertices;
        mesh.triangles = m_Triangles;
        mesh.uv = m_meshUVs;
        // Calculate the normals 

        mesh.RecalculateNormals();
    }

    void SetSortingLayer()
    {
        // Falls back to this object's own Renderer when none is assigned in the field.
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<Renderer>();
        }

        m_Renderer.sortingLayerName = m_SortingLayer;
        m_Renderer.sortingOrder = m_SortingOrderInLayer;
    }



    void AddSpringJoints()
    {
        for (int i = 1; i < m_NumOfVertices; i++)
        {
            // Within the blob, there is a square sqring, connecting to the 4 points in the square corners
            float halfInnerBlobBox = m_innerBlobBoxDimensions * 0.5f;
            // Add spring joint to top left corner
            SpringJoint2D spStickBLtoTL = m_blobNodes[i].AddComponent<SpringJoint2D>();
            spStickBLtoTL.connectedBody = GetComponent<Rigidbody2D>();
            Vector3 topLeftLocalPos = new Vector3(-halfInnerBlobBox, halfInnerBlobBox, 0);
            spStickBLtoTL.connectedAnchor = topLeftLocalPos;
            // The rest length is the node's distance from the corner at creation, so the springs
            // hold the starting circle rather than pulling nodes inward.
            spStickBLtoTL.distance = (transform.position + topLeftLocalPos - m_blobNodes[i].transform.position).magnitude;
            spStickBLtoTL.dampingRatio = m_blobNodeDampingRatio;
            spStickBLtoTL.frequency = m_blobNodeFrequency;
            // Only this first corner spring enables collision between the node and the body.
            spStickBLtoTL.enableCollision = true;

            // Add spring joint to top right corner
            SpringJoint2D spStickBLtoTR = m_blobNodes[i].AddComponent<SpringJoint2D>();
            spStickBLtoTR.connectedBody = GetComponent<Rigidbody2D>();
            Vector3 topRightLocalPos = new Vector3(halfInnerBlobBox, halfInnerBlobBox, 0);
            spStickBLtoTR.connectedAnchor = topRightLocalPos;
            spStickBLtoTR.distance = (transform.position + topRightLocalPos - m_blobNodes[i].transform.position).magnitude;
            spStickBLtoTR.dampingRatio = m_blobNodeDampingRatio;
            spStickBLtoTR.frequency = m_blobNodeFrequency;

            // Add spring joint to bottom left corner
            SpringJoint2D spStickBLtoBL = m_blobNodes[i].AddComponent<SpringJoint2D>();
            spStickBLtoBL.connectedBody = GetComponent<Rigidbody2D>();
            Vector3 bottomLeftLocalPos = new Vector3(-halfInnerBlobBox, -halfInnerBlobBox, 0);
            spStickBLtoBL.connectedAnchor = bottomLeftLocalPos;
            spStickBLtoBL.distance = (transform.position + bottomLeftLocalPos - m_blobNodes[i].transform.position).magnitude;
            spStickBLtoBL.dampingRatio = m_blobNodeDampingRatio;
            spStickBLtoBL.frequency = m_blobNodeFrequency;

            // Add spring joint to bottom right corner
            SpringJoint2D spStickBLtoBR = m_blobNodes[i].AddComponent<SpringJoint2D>();
            spStickBLtoBR.connectedBody = GetComponent<Rigidbody2D>();
            Vector3 bottomRightLocalPos = new Vector3(halfInnerBlobBox, -halfInnerBlobBox, 0);
            spStickBLtoBR.connectedAnchor = bottomRightLocalPos;
            spStickBLtoBR.distance = (transform.position + bottomRightLocalPos - m_blobNodes[i].transform.position).magnitude;
            spStickBLtoBR.dampingRatio = m_blobNodeDampingRatio;
            spStickBLtoBR.frequency = m_blobNodeFrequency;


            // Each node is joined to the next one; the last node has no next, so it is joined to
            // node 1 to close the ring.
            int otherIndex = i + 1;
            if (i == otherIndex || otherIndex == 0 || otherIndex == m_NumOfVertices)
            {
                if (otherIndex == m_NumOfVertices)
                {
                    SpringJoint2D spStickBl = m_blobNodes[i].AddComponent<SpringJoint2D>();
                    spStickBl.connectedBody = m_blobNodes[1].GetComponent<Rigidbody2D>();
                    float distancebl = (m_blobNodes[1].transform.position - m_blobNodes[i].transform.position).magnitude;
                    spStickBl.distance = distancebl;
                    spStickBl.dampingRatio = m_blobNodeDampingRatio;
                    spStickBl.frequency = m_blobNodeFrequency;
                }
                continue;
            }
            else
            {
                SpringJoint2D spStick = m_blobNodes[i].AddComponent<SpringJoint2D>();
                spStick.connectedBody = m_blobNodes[otherIndex].GetComponent<Rigidbody2D>();
                float distance = (m_blobNodes[otherIndex].transform.position - m_blobNodes[i].transform.position).magnitude;
                spStick.distance = distance;
                spStick.dampingRatio = m_blobNodeDampingRatio;
                spStick.frequency = m_blobNodeFrequency;
            }
        }

        // Adds a second spring between node 1 and the last node, so that pair is linked from both
        // ends; node 1 ends up with six springs and every other node with five.
        SpringJoint2D spStickAL = m_blobNodes[1].AddComponent<SpringJoint2D>();
        spStickAL.connectedBody = m_blobNodes[m_NumOfVertices - 1].GetComponent<Rigidbody2D>();
        float distanceAL = (m_blobNodes[1].transform.position - m_blobNodes[m_NumOfVertices - 1].transform.position).magnitude;
        spStickAL.distance = distanceAL;
        spStickAL.dampingRatio = m_blobNodeDampingRatio;
        spStickAL.frequency = m_blobNodeFrequency;

    }

    void AddFace()
    {
        // The eyes sit on the upper corners of the inner square, the same points the rim springs
        // use, and the mouth sits m_mouthVerticalDisplacement above the midpoint of its bottom
        // edge.
        float halfInnerBlobBox = m_innerBlobBoxDimensions * 0.5f;
        Vector3 leftEyeLocalPos = new Vector3(-halfInnerBlobBox, halfInnerBlobBox, 0);
        Vector3 rightEyeLocalPos = new Vector3(halfInnerBlobBox, halfInnerBlobBox, 0);
        Vector3 mouthLocalPos = new Vector3(0, -halfInnerBlobBox + m_mouthVerticalDisplacement, 0);

        m_leftEye = Instantiate(m_leftEyePrefab, transform.position + leftEyeLocalPos, Quaternion.identity, transform);
        m_leftEye.transform.SetParent(gameObject.transform);
        m_rightEye = Instantiate(m_rightEyePrefab, transform.position + rightEyeLocalPos, Quaternion.identity, transform);
        m_rightEye.transform.SetParent(gameObject.transform);
        m_mouth = Instantiate(m_mouthPrefab, transform.position + mouthLocalPos, Quaternion.identity, transform);
        m_mouth.transform.SetParent(gameObject.transform);

        // A zero rest length pulls each part onto its anchor; the slightly different damping and
        // frequency for each part make them wobble out of step.
        SpringJoint2D spStickBLtoLE = m_leftEye.AddComponent<SpringJoint2D>();
        spStickBLtoLE.connectedBody = GetComponent<Rigidbody2D>();
        spStickBLtoLE.connectedAnchor = leftEyeLocalPos;
        spStickBLtoLE.distance = 0;
        spStickBLtoLE.dampingRatio = m_faceDampingRatio - 0.1f;
        spStickBLtoLE.frequency = m_faceFrequency;

        SpringJoint2D spStickBLtoRE = m_rightEye.AddComponent<SpringJoint2D>();
        spStickBLtoRE.connectedBody = GetComponent<Rigidbody2D>();
        spStickBLtoRE.connectedAnchor = rightEyeLocalPos;
        spStickBLtoRE.distance = 0;
        spStickBLtoRE.dampingRatio = m_faceDampingRatio;
        spStickBLtoRE.frequency = m_faceFrequency + 2;

        SpringJoint2D spStickBLtoMT = m_mouth.AddComponent<SpringJoint2D>();
        spStickBLtoMT.connectedBody = GetComponent<Rigidbody2D>();
        spStickBLtoMT.connectedAnchor = mouthLocalPos;
        spStickBLtoMT.distance = 0;
        spStickBLtoMT.dampingRatio = m_faceDampingRatio + 0.1f;
        spStickBLtoMT.frequency = m_faceFrequency;

    }

    /// <summary>
    /// Slot 0 of the returned array is empty; the rim nodes are at indices 1 through
    /// GetBlobNodeCount() − 1.
    /// </summary>
    public GameObject[] GetBlobNodes()
    {
        return m_blobNodes;
    }

    /// <summary>
    /// Includes the centre, so it is one more than the number of rim nodes.
    /// </summary>
    public int GetBlobNodeCount()
    {
        return m_NumOfVertices;
    }
}
