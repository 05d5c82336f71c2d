// Stand-in for UnityEngine.AI's NavMeshAgent: it keeps its settings; there is no navigation mesh here.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
    }
}
