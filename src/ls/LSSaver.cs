/*
 * Applies a serialized environment in two phases. OnApply initializes every object. OnLateApply
 * then initializes bodies at their saved position and rotation, late-initializes the objects, and
 * registers each agent with AgentController.DefaultController before running its Setup and
 * Initialize. OnSave runs the body, object and agent save steps in that order.
 */
using UnityEngine;
using Lockstep;



namespace obneto.game.ls {
    public class LSSaver : EnvironmentSaver
    {
        [SerializeField] private EnvironmentBodyInfo[] _bodies;
        public EnvironmentBodyInfo[] bodies { get { return _bodies; } }

        [SerializeField] private EnvironmentObject[] _objects;
        public EnvironmentObject[] objects { get { return _objects; } }

        [SerializeField] private EnvironmentAgentInfo[] _agents;
        public EnvironmentAgentInfo[] agents { get { return _agents; } }


        protected override void OnSave()
        {
            SaveBodies();
            SaveObjects();
            SaveAgents();
        }

        protected override void OnApply()
        {
            for (int i = 0; i < objects.Length; i++)
            {
                EnvironmentObject obj = objects[i];
                obj.Initialize();
            }
        }

        protected override void OnLateApply()
        {
            for (int i = 0; i < bodies.Length; i++)
            {
                EnvironmentBodyInfo info = bodies[i];
                // Bodies are initialized before objects' LateInitialize and before any agent, so
                // later steps see bodies already placed.
                info.Body.Initialize(info.Position, info.Rotation, true);
            }

            for (int i = 0; i < objects.Length; i++)
            {
                EnvironmentObject obj = objects[i];
                obj.LateInitialize();
            }

            for (int i = 0; i < agents.Length; i++)
            {
                EnvironmentAgentInfo info = agents[i];
                LSAgent agent = info.Agent;
                // Registration comes before Setup and Initialize, so the controller already holds
                // the agent while it is being initialized.
                AgentController.DefaultController.AddAgent(info.Agent);
                agent.Setup();
                agent.Initialize(info.Position.ToVector2d(), info.Rotation);
                // Initialize takes only a 2D position, so the saved z becomes the body's height
                // separately.
                agent.Body.HeightPos = info.Position.z;
            }
        }



        private void SaveBodies()
        {
        }

        private void SaveObjects()
        {
        }

        private void SaveAgents()
        {
        }

        /// <summary>
        /// False for null or non-MonoBehaviour input; true when the object carries an LSAgent
        /// component.
        /// </summary>
        private bool IsAgent(object obj)
        {
            MonoBehaviour behaviour = obj as MonoBehaviour;
            if (behaviour.IsNull())
                return false;
            return behaviour.GetComponent<LSAgent>().IsNotNull();
        }

        private bool IsActive(object obj)
        {
            MonoBehaviour behaviour = obj as MonoBehaviour;
            if (behaviour.IsNull())
                return false;
            // activeInHierarchy is false when any parent is inactive, not only when this object
            // is.
            return behaviour.gameObject.activeInHierarchy;
        }
    }
}
