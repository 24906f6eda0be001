using UnityEngine;

namespace App.Transforms {
	//上下文记录类
	
	//组件数据 = Vector3 + Transform
	public class VectorTransformData{		
		//存储类型
		public static readonly string[] TypeNames = new string[]{"Vector3", "Transform"};
		
		//记录类型
		public static readonly int Vector3Index = 0;
		/// <summary>
		/// Each index is the position of its kind's name in TypeNames, so TypeNames[Index] gives
		/// the display name; reordering either side breaks that pairing.
		/// </summary>
		public static readonly int TransformIndex = 1;
		
		//记录 类型 和 内容
		public int Index;
		public Vector3 Position;
		public Transform Target;
	}

	
	//组件列表数据 = Vector3[] + Transform[] + Path 
	public class PathTransformData{		
		//存储类型
		public static readonly string[] TypeNames = new string[]{"Vector3", "Transform", "Path"};
		
		//记录类型
		public static readonly int Vector3Index = 0;
		public static readonly int TransformIndex = 1;
		/// <summary>
		/// Path is the third kind, valid only in this list record.
		/// </summary>
		public static readonly int PathIndex = 2;
		
		//记录 类型 和 内容
		public int Index;
		public Vector3[] Positions;
		public Transform[] Targets;
		public string Path;
	}

}
