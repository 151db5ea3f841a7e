/*
 * Searches for a sequence of cell swaps that satisfies a hex-grid puzzle. In the jagged map, -1
 * marks a position that is not a cell, other negatives are non-player cells, and a value of zero
 * or more is a player needing exactly that many player neighbours. A parallel neighbour map counts
 * the players around every cell and is updated incrementally by Swap. solution runs two
 * breadth-first layers over a dictionary of distinct states, then iterative-deepening depth-first
 * search from each state in the last layer. It returns the moves in play order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Solver{
	/// <summary>
	/// Coordinates are stored as bytes, so values above 255 wrap when cast.
	/// </summary>
	public struct Move{ public byte fromX; public byte toX; public byte fromY; public byte toY; public Move(int fromX, int toX, int fromY, int toY){this.fromX = (byte)fromX; this.toX = (byte)toX; this.fromY = (byte)fromY; this.toY = (byte)toY;}public override string ToString ()
		{
			return "(" + fromX + "," + fromY +") => ("+ toX+ ","+toY+")";
		}
	}
	/// <summary>
	/// Initial capacity used for each layer's state dictionary.
	/// </summary>
	const int dictSIZE=102413;
	/// <summary>
	/// Identity covers only map: neighboorsmap is always derived from map, through neighboors or
	/// the matching Swap updates, so equal maps imply equal counts.
	/// </summary>
	class State{
		public int[][] map;
		public int[][] neighboorsmap;
		public State(int[][] map, int[][] neighboorsmap)
		{
			this.map = map;
			this.neighboorsmap = neighboorsmap;
		}
		
		/// <summary>
		/// Multiplies by 17 and adds each cell weighted by its position, wrapping on overflow. As a
		/// result, the same values in different places usually hash differently.
		/// </summary>
		public override int GetHashCode ()
		{
			int hashCode=0;
			for(int y=0;y<map.Length; y++)
			    for(int x=0;x<map[y].Length; x++)
					unchecked {
						hashCode = (hashCode*17)+map[y][x]* (y+100+x*10);
					}
			return hashCode;
		}
		/// <summary>
		/// Assumes other is a State with the same jagged shape; the comparison stops at the first
		/// differing cell.
		/// </summary>
		public override bool Equals (object obj)
		{
			State other = (State)obj;
			for(int y=0;y<map.Length; y++)
				for(int x=0;x<map[y].Length; x++)
					if(map[y][x]!=other.map[y][x])
						return false;
			return true;
		}
	}
	/// <summary>
	/// Deep copy, so swaps on one state never change a map shared with another dictionary entry.
	/// </summary>
	public static int[][] copy(int[][] map)
	{
		int[][] ret = new int[map.Length][];
		for(int y=0;y<map.Length; y++)
		{
			ret[y]= new int[map[y].Length];
			for(int x=0;x<map[y].Length; x++)
				ret[y][x]=map[y][x];
		}
		return ret;
	}

	/// <summary>
	/// Swaps in place, recurses with one less move, and undoes the swap on failure. On success it
	/// returns without undoing, so the arrays passed in are left in the solved layout. It returns
	/// null when no solution exists within maxP moves, and an empty list if the map already
	/// satisfies good.
	/// </summary>
	static List<Move> solutionDFS(int[][] map, int[][] neighboorsmap, int maxP)
	{
		if(good(map, neighboorsmap))
			return new List<Move>();
		if(maxP==0)
			return null;
		for(int y=0; y<map.Length; y++)
		{
			for(int x=0;x<map[y].Length; x++)
			{
				if(map[y][x]==-1)
					continue;//not a cell -> skip
				for(int y2=0; y2<map.Length; y2++)
				{
					for(int x2=0;x2<map[y2].Length; x2++)
					{
						if(map[y2][x2]==-1)
							continue;//not a cell -> skip
						if(map[y][x] < 0 && map[y2][x2] < 0 )
							continue; //not a player -> skip
						if(!(y*100+x<y2*100+x2))
							continue; //avoi permut
						if(map[y][x] == map[y2][x2])
							continue; //same symbol == same color -> skip
						// Swapping two cells of equal value would give the same state, which is
						// why such pairs are skipped above.
						Swap(map, neighboorsmap, x, y, x2, y2);
						List<Move> moves = solutionDFS(map, neighboorsmap, maxP-1);
						if(moves!=null)
						{
							// Moves are added on the way back out of the recursion, so the list
							// comes out last move first.
							moves.Add(new Move(x, x2, y, y2));
							return moves;
						}
						Swap(map, neighboorsmap, x, y ,x2, y2);
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Thrown from deep inside step's nested loops to stop as soon as a goal state appears,
	/// carrying its move list.
	/// </summary>
	class Found : Exception
	{
		public List<Move> moves;
		public Found(List<Move> moves)
		{
			this.moves = moves;
		}
	}
	/// <summary>
	/// Expands every state by every allowed swap into a new dictionary. Only the first path that
	/// reaches a given state is kept. The previous layer's states are not carried over.
	/// </summary>
	static Dictionary<State, List<Move>> step(Dictionary<State, List<Move>> states)
	{
		Dictionary<State, List<Move>> ret = new Dictionary<State,List<Move>>(dictSIZE);
		foreach(KeyValuePair<State, List<Move>> kvp in states)
		{
			int[][] map = kvp.Key.map;
			int[][] neighboorsmap = kvp.Key.neighboorsmap;
			for(int y=0; y<map.Length; y++)
			{
				for(int x=0;x<map[y].Length; x++)
				{
					if(map[y][x]==-1)
						continue;//not a cell -> skip
					for(int y2=0; y2<map.Length; y2++)
					{
						for(int x2=0;x2<map[y2].Length; x2++)
						{
							if(map[y2][x2]==-1)
								continue;//not a cell -> skip
							if(map[y][x] < 0 && map[y2][x2] < 0 )
								continue; //not a player -> skip
							if(!(y*100+x<y2*100+x2))
								continue; //avoi permut
							if(map[y][x] == map[y2][x2])
								continue; //same symbol == same color -> skip
								
							// The swap is done on copies so the parent state used as a dictionary
							// key is never changed.
							State newS = new State(copy(map), copy(neighboorsmap));
							
							Swap(newS.map, newS.neighboorsmap, x, y, x2, y2);
							// States reached again in this layer are counted in collisions instead
							// of being added.
							if(!ret.ContainsKey(newS))
							{
								List<Move> movesTo = new List<Move>(kvp.Value);
								movesTo.Add(new Move(x, x2, y, y2));
								ret.Add(newS, movesTo);
								// Only newly added states are tested, and the layer is abandoned
								// with Found at the first goal.
								if(good(newS.map, newS.neighboorsmap))
									throw new Found(movesTo);
							}
                            else
                            {
								collisions++;
                            }
						}
					}
				}
			}
		}
		return ret;
	}
	/// <summary>
	/// Running total of duplicate states across all searches; it is never reset in this class.
	/// </summary>
	public static int collisions;
	/// <summary>
	/// The starting state is not itself tested for the goal, so step always produces at least one
	/// move before the first success.
	/// </summary>
	public static List<Move> solution(int[][] map)
	{
		var time = DateTime.Now;
		int[][] neighboorsmap = neighboors(map);
		List<Move> ret = null;
		Dictionary<State, List<Move>> m = new Dictionary<State,List<Move>>(dictSIZE);
		m.Add(new State(map, neighboors(map)), new List<Move>());
		string print = string.Empty;
		int test = 0;
		// At most two breadth-first layers are built. If Found is thrown, m keeps the previous
		// layer.
		while(ret==null && test <2)
		{
			test++;
			try
			{
				m = step(m);
			}
			catch(Found found)
			{
				ret = found.moves;
			}
			print +="\n"+m.Count;
		}
		// Tries every frontier state with depth 1, then 2, and so on. The first hit gives 2 + d
		// moves from the start.
		int d=1;
		while(ret==null)
		{
			foreach(KeyValuePair<State, List<Move>> state in m)
			{
				ret = solutionDFS(state.Key.map, state.Key.neighboorsmap, d);
				if(ret!=null)
				{
					// Reverses the DFS list into play order and appends it to that state's stored
					// path, which becomes the result.
					ret.Reverse();
					state.Value.AddRange(ret);
					ret = state.Value;
					break;
				}
			}
			d++;
		}
		return ret;
	}
	/// <summary>
	/// True when every player cell sees exactly as many player neighbours as its value; non-player
	/// cells are ignored.
	/// </summary>
	public static bool good(int[][] map, int[][] neighboorsmap)
	{
		for(int y=0; y<map.Length; y++)
			for(int x=0;x<map[y].Length; x++)
				if(map[y][x]>=0 && neighboorsmap[y][x]!=map[y][x])
					return false;
		return true;
	}
	/// <summary>
	/// contrib is 1 for a player. After the swap, neighbours of the first cell gain
	/// contrib2-contrib1 and neighbours of the second lose it. For example, moving a player from
	/// cell 1 to an empty cell 2 gives -1 around cell 1 and +1 around cell 2. Adjacent pairs also
	/// stay correct, because each cell is updated by the other's loop.
	/// </summary>
	static void Swap(int[][] map,int[][] neighboorsmap, int x1, int y1, int x2, int y2)
	{
		int contrib1 = map[y1][x1]>=0 ?1 :0;
		int contrib2 = map[y2][x2]>=0 ?1 :0;
		assert_(map, neighboorsmap);
		int t1 = map[y1][x1];
		map[y1][x1]=map[y2][x2];
		map[y2][x2]=t1;
		foreachNeighboors(map, x1, y1, (x,y) =>neighboorsmap[y][x]+=(contrib2-contrib1));
		foreachNeighboors(map, x2, y2, (x,y) =>neighboorsmap[y][x]-=(contrib2-contrib1));
		assert_(map, neighboorsmap);
	}
	static void assert_(int[][] map,int[][] neighboorsmap)
	{	
	}
	/// <summary>
	/// Calls f once for each in-bounds hex neighbour, whatever its map value. o is used only for
	/// the row lengths.
	/// </summary>
	public static void foreachNeighboors(int[][] o, int x, int y, Action<int,int> f)
	{
		// Even rows reach x and x+1 in the rows above and below, and odd rows reach x-1 and x. For
		// example, (2,2) visits (2,1), (3,1), (2,3), (3,3), (1,2) and (3,2).
		int odd = (y%2==0)?1:0;
		foreach(int iy in new int[]{-1,1})
		{
			if(y+iy<0 || y+iy>=o.Length)
				continue;
			for(int x2=odd-1;x2<=odd;x2++)
			{
				if(x+x2<0 || x+x2>=o[y+iy].Length)
					continue;
				f(x+x2, y+iy);
			}
		}
		if(x!=0)
			f(x-1, y);
		if(x!=o[y].Length-1)
			f(x+1, y);
	}
	//produce a matrix neighboors with the same shape as map which for each element indicate the number of neighboors holding a player
	public static int[][] neighboors(int[][] map)
	{
		int[][] o= new int[map.Length][];
		for(int y=0;y<map.Length;y++)
			o[y]=new int[map[y].Length];
		for(int y=0;y<map.Length;y++)
		{
			for(int x=0;x<map[y].Length;x++)
			{
				foreachNeighboors(map, x, y, (x2,y2)=>o[y][x]+= map[y2][x2]>=0?1:0);
			}
		}
		return o;
	}

	/// <summary>
	/// One line per row, with even rows indented one space. -2 prints as '-', -1 as '.', and other
	/// values as digits.
	/// </summary>
	public static string pr (int[][] map)
	{
		string ret = string.Empty;
		for(int y=0; y<map.Length; y++)
		{
			if(y%2==0)
				ret+=" ";
			for(int x=0;x<map[y].Length; x++)
			{
				if(map[y][x]==-2)
					ret+=" -";
				else if(map[y][x]==-1)
					ret+=" .";
				else ret+=" "+map[y][x];
			}
			ret+="\n";
		}
		return ret;
	}
}
