/*
 * Builds a minimum spanning tree over numbered rooms with Kruskal's algorithm. Graph copies
 * GraphInputInfo entries into an edge array, and MST_Kruskal heapifies the edge indices by weight.
 * It then repeatedly takes the lightest edge and keeps it when UnionFindSets shows its two ends
 * lie in different sets. The edge array and heap are 1-based, and slot 0 of each is unused.
 */
using System.Collections.Generic;

namespace KruskalStuff
{
    class Edge
    {
        public float wgt;
        public int u;
        public int v;

        public Edge(int u, int v, float wgt)
        {
            this.u = u;
            this.v = v;
            this.wgt = wgt;
        }
    }

    class Heap
    {
        /// <summary>
        /// Binary min-heap of edge indices, where h[1] is the lightest remaining edge and h[0]
        /// receives each removed index.
        /// </summary>
        public int[] h;
        int N;
        int Nmax;
        Edge[] edge;

        public Heap(int _N, Edge[] _edge)
        {
            Nmax = N = _N;
            h = new int[N + 1];
            edge = _edge;

            for(int i = 0; i <= N; i++)
                h[i] = i;

			// Bottom-up heapify sifts down every internal node from N/2 to 1, so N=5 sifts node 2
			// and then node 1.
			for(int i = N / 2; i > 0; i--)
				siftDown(i);
        }

        void siftDown(int k)
        {
            while(k <= N / 2)
            {
                int left = k*2;
                int right = k*2+1;
                int smaller;

                if(right <= N && edge[h[left]].wgt > edge[h[right]].wgt)
                    smaller = right;
                else
                    smaller = left;

                // Ties swap too, and k always moves to a child, so the loop ends only when k
                // passes N/2.
                if(edge[h[k]].wgt >= edge[h[smaller]].wgt)
                {
                    int tmp = h[smaller];
                    h[smaller] = h[k];
                    h[k] = tmp;
                }
                
                k = smaller;
            }
        }

        public int remove()
        {
            h[0] = h[1];
            // The last slot moves to the root and N shrinks before the sift, so the index left in
            // h[0] is the one returned.
            h[1] = h[N--];
            siftDown(1);
            return h[0];
        }
    }


    class UnionFindSets
    {
        /// <summary>
        /// Each entry points to its parent, and a vertex that is its own parent is a set root.
        /// </summary>
        int[] treeParent;
        int N;

        public UnionFindSets(int V)
        {
            treeParent = new int[V + 1];

            for (int i = 1; i <= V; i++)
                treeParent[i] = i;

            N = V;
        }

        public int findSet(int vertex)
        {
            while (vertex != treeParent[vertex])
            {
                vertex = treeParent[vertex];
            }
            return vertex;
        }

        public void union(int set1, int set2)
        {
            int rootSet2 = findSet(set2);
            if (rootSet2 < treeParent.Length && set1 < treeParent.Length)
            {
                // Attaches set2's root under set1's root, and findSet walks the whole chain
                // because there is no path compression.
                treeParent[rootSet2] = findSet(treeParent[set1]);
            }
            return;
        }

        char toChar(int u)
        {
            return (char)(u + 64);
        }
    }

	public class GraphInputInfo
	{
		public int room1;
		public int room2;
		public float weight;

		public GraphInputInfo(int r1, int r2, float w)
		{
			room1 = r1;
			room2 = r2;
			weight = w;
		}
	}

    class Graph
    {
        int V;
        int E;

        Edge[] edge;
        public Edge[] mst;
        public Graph(List<GraphInputInfo> inputInfo, int vertAmount)
        {
            V = vertAmount;
            E = inputInfo.Count; //set amount of edges with list values

            // Slot 0 stays null so that edge indices match the 1-based heap.
            edge = new Edge[E + 1];
			for (int i = 1; i <= E; i++)
            {
                int u = inputInfo[i - 1].room1;
                int v = inputInfo[i - 1].room2;
                float wgt = inputInfo[i - 1].weight;

                edge[i] = new Edge(u, v, wgt);
            }
                
        }

        public Edge[] MST_Kruskal()
        {
            int mstCount = 0;     //keeps track of amount of minimum spanning tree edges
            int i;
            mst = new Edge[V - 1];

            int u;
            int v;
            Heap heap;
            heap = new Heap(E, edge);
            UnionFindSets S;
            S = new UnionFindSets(V);

            // Runs until V-1 edges are chosen, and it reads the heap top h[1] before remove takes
            // it.
            while (mstCount < V - 1)
            {
                u = edge[heap.h[1]].u;
                v = edge[heap.h[1]].v;

                if (S.findSet(u) != S.findSet(v))
                {
                    S.union(u, v);
                    i = heap.remove();
                    mst[mstCount] = edge[i];
                    mstCount++;
                }
                else
                {
                    heap.remove();
                }
            }
            return mst;
        }
    }
}
