/*
 * Extends LSSaver for block agents. Before the base late apply, it groups every agent with groupId
 * > 0 by type and then by groupId, in agents array order. After the base initializes all agents,
 * each grouped block gets InitializeBlocks with its group's list and that list's first member, and
 * each ungrouped block gets null and itself. Every agent in the array must be a BlockAgent, or the
 * cast throws.
 */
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
            Dictionary<BlockType, Dictionary<int, List<BlockAgent>>> blocksByType = new Dictionary<BlockType, Dictionary<int, List<BlockAgent>>>();
            for (int i = 0; i < agents.Length; i++)
            {
                BlockAgent agent = (BlockAgent) agents[i].Agent;
                // Zero or negative groupId means ungrouped. Example: A and B with the same type
                // and groupId 2, C with groupId 0: A and B both get list [A, B] with A first, and
                // C gets (null, C).
                if (agent.groupId > 0)
                {
                    
                    Dictionary<int, List<BlockAgent>> blocksByGroup;
                    if (!blocksByType.TryGetValue(agent.type, out blocksByGroup))
                    {
                        blocksByGroup = new Dictionary<int, List<BlockAgent>>();
                        blocksByType[agent.type] = blocksByGroup;
                    }

                    List<BlockAgent> list;
                    if (!blocksByGroup.TryGetValue(agent.groupId, out list))
                    {
                        list = new List<BlockAgent>();
                        blocksByGroup[agent.groupId] = list;
                    }
                    
                    list.Add(agent);
                }
            }
            
            // Grouping is read before base.OnLateApply initializes the agents, and
            // InitializeBlocks runs only after it.
            base.OnLateApply();

            for (int i = 0; i < agents.Length; i++)
            {
                BlockAgent agent = (BlockAgent) agents[i].Agent;
                if (agent.groupId > 0)
                {
                    Dictionary<int, List<BlockAgent>> blocksByGroup;
                    if (!blocksByType.TryGetValue(agent.type, out blocksByGroup))
                    {
                        // The first pass added every grouped agent, so these lookups fail only if
                        // an agent's type or groupId changed during base.OnLateApply.
                        Debugger.Debugger.LogError("type not found. type = "+ agent.type);
                        continue;
                    }

                    List<BlockAgent> list;
                    if (!blocksByGroup.TryGetValue(agent.groupId, out list))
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
