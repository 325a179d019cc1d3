/*
 * Holds a left and a right integer and the operator that compares them.
 */
using UnityEngine;

using msgmodel;

namespace obneto.game{
    public class JudgeAttr
    {
        public int left;//用于比较的左边值
        public int right;//右边的值
        public JudgeSymbol symbol;//比较算子
    }
}
