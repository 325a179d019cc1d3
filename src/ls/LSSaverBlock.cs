using System.Collections.Generic;
using Debugger;
using Lockstep;

namespace obneto.game.ls
{
    public class LSSaverBlock : LSSaver
    {
        protected override void OnSave()
        {
            base.OnSave();
        }

        protected override void OnLateApply()
        {
            Dictionary<BlockType, Dictionary<int, List<BlockAgent>>> dic1 = new Dictionary<BlockType, Dictionary<int, List<BlockAgent>>>();
            for (int i = 0; i < agents.Length; i++)
            {
                BlockAgent agent = (BlockAgent) agents[i].Agent;
                if (agent.groupId > 0)
                {
                    
                    Dictionary<int, List<BlockAgent>> dic2;
                    if (!dic1.TryGetValue(agent.type, out dic2))
                    {
                        dic2 = new Dictionary<int, List<BlockAgent>>();
                        dic1[agent.type] = dic2;
                    }

                    List<BlockAgent> list;
                    if (!dic2.TryGetValue(agent.groupId, out list))
                    {
                        list = new List<BlockAgent>();
                        dic2[agent.groupId] = list;
                    }
                    
                    list.Add(agent);
                }
            }
            
            base.OnLateApply();

            for (int i = 0; i < agents.Length; i++)
            {
                BlockAgent agent = (BlockAgent) agents[i].Agent;
                if (agent.groupId > 0)
                {
                    Dictionary<int, List<BlockAgent>> dic2;
                    if (!dic1.TryGetValue(agent.type, out dic2))
                    {
                        Debugger.Debugger.LogError("type not found. type = "+ agent.type);
                        continue;
                    }

                    List<BlockAgent> list;
                    if (!dic2.TryGetValue(agent.groupId, out list))
                    {
                        Debugger.Debugger.LogError("groupId not found. groupId = " + agent.groupId);
                        continue;
                    }
                    
                    agent.InitializeBlocks(list, list[0]);
                }
                else
                {
                    agent.InitializeBlocks(null,agent);
                }
            }
        }
        
    }
}
