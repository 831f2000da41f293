// Stand-in for UnityEngine.Matrix4x4.GetColumn (a column of the matrix as a Vector4).
using System;

namespace UnityEngine
{
    public partial struct Matrix4x4
    {
        public Vector4 GetColumn(int index)
        {
            switch (index)
            {
                case 0: return new Vector4(m00, m10, m20, m30);
                case 1: return new Vector4(m01, m11, m21, m31);
                case 2: return new Vector4(m02, m12, m22, m32);
                case 3: return new Vector4(m03, m13, m23, m33);
                default: throw new IndexOutOfRangeException("Invalid column index!");
            }
        }
    }
}
