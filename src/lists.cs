/*
 * A singly linked list of objects that holds each system's ROMs. Insert pushes onto the head, so
 * index 0 is the newest entry. FindByIndex walks from the head, and Delete unlinks the first node
 * whose data Equals the argument, keeping listCount in step.
 */
using System;


namespace GBA_Rom_Builder
{
		// this handles the single-linked lists that will store the roms and their data
		public class ListNode
		{
			public object data=null;
			public ListNode next=null;

			public ListNode()
			{
			}
		}

		public class LinkedList
		{
			private ListNode head = null;
			private int listCount = 0;

			public void Insert(object data)
			{
				ListNode n = new ListNode();
				n.data = data;
				n.next = head;
				listCount++;
				head = n;
			}
			public int Count()
			{
				return listCount;
			}

			public ListNode Head()
			{
				return head;
			}
			/// <summary>
			/// Returns null when Index is negative or not less than Count().
			/// </summary>
			public ListNode FindByIndex(int Index)
			{
				ListNode c = head;
				int count = 0;
				while(c!=null)
				{
					if(count++ == Index)
						return c;
					c=c.next;
				}
				return null;
			}

			public void Delete(object data)
			{
				ListNode c = head;
				ListNode previous = null;

				while(c!=null)
				{ 
					// Equals is called on each node's data, so nodes are expected to hold non-null
					// data; only the first match is removed.
					if (c.data.Equals(data))
					{
						if (previous == null)
							head = c.next;
						else
							previous.next = c.next;
						listCount--;
						break;
					 }
					previous = c;
					c=c.next;
				}
			}

			public void Print()
			{
				ListNode ln = head;
				while(ln !=null)
				{
					Console.WriteLine(ln.data);
					ln=ln.next;
				}
			}
		}
}
