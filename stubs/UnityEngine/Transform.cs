// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find by name or path) and
// localPosition/localScale; position is the parents' offsets added (no rotation or scale applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;
		internal Vector3 m_LocalPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		public override Transform transform { get { return this; } }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent( value ); }
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public void SetParent( Transform newParent )
		{
			if( m_Parent != null ) m_Parent.m_Children.Remove( this );
			else Player.m_Roots.Remove( gameObject );
			// Unlike Unity, whose SetParent and parent setter keep the world position, this keeps
			// localPosition, so the world position moves with the new parent.
			m_Parent = newParent;
			if( m_Parent != null ) m_Parent.m_Children.Add( this );
			else Player.m_Roots.Add( gameObject );
			gameObject.Activated();
		}

		public Transform Find( string strName )
		{
			Transform t = this;
			foreach( string part in strName.Split( '/' ) )
			{
				t = t.m_Children.Find( c => c.gameObject.name == part );
				if( t == null ) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
