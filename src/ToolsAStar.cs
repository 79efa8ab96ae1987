/*
 * Finds a route across a grid of cells, where true marks a blocked cell, with an A*-style search.
 * TheInit supplies the grid, its size and the start and end cells. findPath then gathers NPC cells
 * and runs search2 toward the end; if the end holds an NPC or no route is found, it retries toward
 * each free neighbour of the end. Nodes are Check objects linked through Father and held in
 * openList, closeList and the maps lookup, and DestroyTheEnd severs those links and clears the
 * state. The result lists cells from start to goal, or is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AF;
using InterMsg;

public class ToolsAStar {
	/// <summary>
	/// Indexed [x, y] by search2 and findPath, but [y, x] by searchPath.
	/// </summary>
	private bool[,] table;
	private Vector2 startPos,endPos;
	private int mapX;
	private int mapY;
	private List<Check> openList = new List<Check>();
	private List<Check> closeList = new List<Check>();
	/// <summary>
	/// The eight neighbour offsets, diagonals first.
	/// </summary>
	private int[,] dir = { { 1, 1 }, { -1, 1 }, { 1, -1 }, { -1, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };
	/// <summary>
	/// Step cost added to G. search2 charges rate for every move, while searchPath charges rate for
	/// straight moves and rate2 for diagonal ones.
	/// </summary>
	int rate = 8;
	int rate2 = 10;
	/// <summary>
	/// Weights of the octile heuristic, used only by search2.
	/// </summary>
	int _straightCost = 10;
	int _diagCost = 14;
	/// <summary>
	/// Nodes already created in the current search2 call, keyed by makeID.
	/// </summary>
	Dictionary<int, Check> maps = new Dictionary<int, Check>();
	/// <summary>
	/// NPC cells, refilled on each findPath call and treated as impassable.
	/// </summary>
	List<Vector2> NPCLocations = new List<Vector2>();

	public void TheInit(bool[,] t, int w, int h, Vector2 sp, Vector2 ep) {
		table = t;
		startPos = sp;
		endPos = ep;
		mapX = w;
		mapY = h;
	}

	/// <summary>
	/// Breaks every Father link in the open, closed and lookup nodes before clearing the
	/// containers, so no node keeps a chain of others reachable.
	/// </summary>
	public void DestroyTheEnd(){
		foreach(Check c in openList){
			c.Father = null;
		}
		openList.Clear();
		if(closeList != null){
			foreach(Check c in closeList){
				c.Father = null;
			}
		}
		if(closeList != null){
			foreach(Check c in maps.Values){
				c.Father = null;
			}
		}
		closeList.Clear();
		table = null;
		startPos = new Vector2 (0, 0);
		endPos = new Vector2 (0, 0);
		maps.Clear ();
	}

	/**
	 * 获取结果
	 * **/
	List<Vector2> getAllPath(Check node){
		// Follows Father links from the goal back to the node with no parent, so the list runs
		// goal first and start last; findPath reverses it.
		List<Vector2> path = new List<Vector2> ();
		Check p = node;
		path.Add (new Vector2(p.x,p.y));
		while (p.Father !=null) {
			path.Add(new Vector2(p.Father.x,p.Father.y));
			p = p.Father;
		}
		return path;
	}

	public List<Vector2> findPath(){
		if (table == null) {
			return null;
		}
		// The seed node keeps the default id 0 and no Father, so it ends every traced path.
		Check node = new Check();
		node.x = (int)startPos.x;
		node.y = (int)startPos.y;
		openList.Add(node);
		closeList.Clear();
		NPCLocations.Clear ();

		// Copies NPC cells while holding the lock on the shared mini-NPC list, so the later checks
		// only read this local copy.
		if (Global.mInterClient != null && Global.mInterClient.mMap != null) {
			lock (Global.mInterClient.mMap.mMiniNpc){	
				foreach(InterMapMiniNpc temp in Global.mInterClient.mMap.mMiniNpc){
					NPCLocations.Add(new Vector2(temp.mX, temp.mY));
				}
			}	
		}

		// An end cell holding an NPC can never be entered, so the direct search is skipped and the
		// neighbour fallback runs instead.
		bool isNPC = false;
		for (int i=0; i<NPCLocations.Count; i++) {
			int npcX = (int)NPCLocations [i].x;
			int npcY = (int)NPCLocations [i].y;
			if((int)endPos.x==npcX && (int)endPos.y == npcY){
				isNPC = true;
				break;
			}
		}

		List<Vector2> temp2;
		if(isNPC==false)
		{	
			temp2 = search2 (startPos, endPos);
		}
		else{ temp2 = null; }

		if (temp2 != null) {
			temp2.Reverse();
		} else {
			// Tries the eight cells around the end, from column x-1 to x+1 and row y-1 to y+1
			// within each column. It stops at the first cell that lies inside both the DisplayMap
			// bounds and the grid, is not blocked, holds no NPC and yields a route. For end (10,5)
			// the order starts (9,4), (9,5), (9,6), (10,4). isFind lets the inner break also end
			// the outer loop.
			bool isFind = false;
			//根据NPC的位置改变自动寻路的终点
			for(int i=-1;i<=1;i++){
				for(int j=-1;j<=1;j++){
					if(i==0 && j ==0){
						continue;
					}
					if((int)endPos.x+i<0 || (int)endPos.x+i>= DisplayMap.mLogicWidth
					   || (int)endPos.y+j<0 || (int)endPos.y+j >= DisplayMap.mLogicHeight )
					{
						continue;
					}
					bool isNPCLocation = false;
					for (int m=0; m<NPCLocations.Count; m++) {
						int npcX = (int)NPCLocations [m].x;
						int npcY = (int)NPCLocations [m].y;
						if ((int)endPos.x + i == npcX && (int)endPos.y + j == npcY) {
							isNPCLocation = true;
							break;
						}
					}

					if ((int)endPos.x + i < table.GetLength (0) && (int)endPos.y + j < table.GetLength (1)) {
						if(table[(int)endPos.x+i,(int)endPos.y+j] || isNPCLocation==true){
							continue;
						}else{
							// Reseeds the open list with the start node, because a search2 that
							// finds nothing drains openList.
							Vector2 endPosition = new Vector2(endPos.x+i,endPos.y+j);
							node.x = (int)startPos.x;
							node.y = (int)startPos.y;
							openList.Add(node);
							closeList.Clear();
							temp2 = search2 (startPos, endPosition);
							if(temp2!=null){
								temp2.Reverse();
								isFind = true;
								break;
							}
						}
					}
					else
						continue;

				}
				if(isFind==true){
					break;
				}	
			}
		}

		return temp2;
	}
	
	//回朔路径
	List<Vector2> buildRec(int a)
	{
		List<Vector2> path = new List<Vector2> ();
		//把父节点信息保存起来
		Check p = openList[a];
		path.Add (new Vector2(p.x,p.y));
		while (p.Father != null)
		{
			path.Add(new Vector2(p.Father.x,p.Father.y));
			p = p.Father;
		}
		return path;
	}
	
	/// <summary>
	/// Packs a cell into one key. With limit 4000, cell (12, 3) becomes 12 + 3 * 4000 = 12012,
	/// which is distinct for every x below 4000.
	/// </summary>
	int makeID(int x, int y, int limit){
		return x + y * limit;
	}

	/// <summary>
	/// Scans for the lowest F and keeps the first one on ties. It then removes that node by moving
	/// the last element into its slot, which avoids shifting but reorders the list. Needs a
	/// non-empty openList.
	/// </summary>
	Check getMiniNode(){
		int i = 1;
		List<Check> l = openList;
		int count = l.Count;
		int minIndex = i - 1;
		int minF = l[0].F;
		Check minNode = null;
		
		for(i = 1; i < count; ++i) {
			minNode = l[i];
			if(minNode.F < minF) {
				minF = minNode.F;
				minIndex = i;
			}
		}
		
		minNode = l[minIndex];
		l[minIndex] = l[count - 1];
		l.RemoveAt(l.Count - 1);
		return minNode;
	}


	List<Vector2> search2(Vector2 startPos, Vector2 endPos){
		// Returns null for a start or end outside 0..mapX-1 by 0..mapY-1. The goal test runs when
		// a node is popped, by comparing its id with endID.
		if(startPos.x < 0 || startPos.x >= mapX || startPos.y < 0 || startPos.y >= mapY){
			return null;
		}
		if(endPos.x < 0 || endPos.x >= mapX || endPos.y < 0 || endPos.y >= mapY){
			return null;
		}
		Check n = null;
		int limit = 4000;
		
		this.maps.Clear();
		int endID = this.makeID((int)endPos.x, (int)endPos.y, limit);
		Check maparr = null;
		int checkTimes = 0;
		bool isLog = false;
		while(openList.Count > 0) {
			n = this.getMiniNode();
			checkTimes ++;
			if(checkTimes > 10000 && !isLog){
				isLog = true;
			}
			if(n.id != endID) {

				for(int i = 0; i < this.dir.GetLength(0); ++i) {
					int tx = n.x + this.dir[i, 0];
					int ty = n.y + this.dir[i, 1];
					if(tx < 0 || tx >= this.mapX || ty < 0 || ty >= this.mapY) {
						continue;
					}

					bool isNPCLocation = false;
					for (int j=0; j<NPCLocations.Count; j++) {
						int npcX = (int)NPCLocations [j].x;
						int npcY = (int)NPCLocations [j].y;
						if (tx == npcX && ty == npcY) {
							isNPCLocation = true;
							break;
						}
					}

					if(isNPCLocation == true){
						continue;
					}
					// Blocked cells are skipped unless they are the end cell, so a route may
					// finish on an occupied target.
					if(table != null && this.table[tx, ty]
					   && (tx != endPos.x || ty != endPos.y)) {
					    continue;
					}
					int id = this.makeID(tx, ty, limit);
				
					if(!this.maps.ContainsKey(id)) {
						// Every step costs rate, diagonal or not, while H is the octile estimate.
						// For dx 5 and dy 2, min is 2, so H = 14*2 + 10*(7 - 4) = 58.
						int g = n.G + this.rate;
						int f = Mathf.Abs(tx - (int)endPos.x);
						int h = Mathf.Abs(ty - (int)endPos.y);
						int minxy = Mathf.Min(f, h);
						int di = f + h;
						int line = this._diagCost * minxy + this._straightCost * (di - 2 * minxy);
						int f2 = g + line;
						maparr = this.setBox(tx, ty, g, line, f2, n);
						maparr.id = id;
						this.openList.Add(maparr);
						this.maps.Add(id, maparr);
					} else {
						// A node reached again keeps its H; only a cheaper G replaces its parent
						// and F.
						maparr = this.maps[id];
						int newG = n.G + this.rate;
						if(newG < maparr.G) {
							maparr.Father = n;
							maparr.G = newG;
							maparr.F = newG + maparr.H;
						}
					}
				}
				// Here closeList only records expanded nodes; search2 never reads it.
				closeList.Add (n);
			} else {
				return this.getAllPath(n);
			}
		}
		return null;
	}


	//列表寻路
	object searchPath(Vector2 startPos,Vector2 endPos)
	{
		// Reads table as [y, x]. It marks the start and end cells free for the search and restores
		// their old values before each return.
		if (startPos.x < 0 || startPos.y < 0 || endPos.x<0 || endPos.y<0) {
			return null;
		}

		//保存表信息
		bool startTem = table [(int)startPos.y,(int)startPos.x];
		bool endTem = table [(int)endPos.y,(int)endPos.x];
		//重新设置表的属性
		table[(int)startPos.y,(int)startPos.x] = false;
		table[(int)endPos.y,(int)endPos.x] = false;
		while(openList.Count>0)
		{
			Check min = openList[0];
			int minIndex = 0;
			for(int i=0;i<openList.Count;i++)
			{
				//先找到F最小的值
				if(openList[i].F<min.F)
				{
					min = openList[i];
					minIndex = i;
				}
				// The goal check runs during the minimum scan, so the end counts as reached once
				// it is in the open list, and buildRec traces back from it.
				if(openList[i].x == endPos.x && openList[i].y == endPos.y)
				{
					//到达目的地
					table[(int)startPos.y,(int)startPos.x] = startTem;
					table[(int)endPos.y,(int)endPos.x] = endTem;
					return buildRec(i);
				}
			}
			closeList.Add(min);
			
			// After more than 500 expansions, returns the route to the current cheapest node,
			// which may stop short of the end.
			if(closeList.Count>500)
			{
				//防止死循环，防止攻击对象被地图搞丢
				table[(int)startPos.y,(int)startPos.x] = startTem;
				table[(int)endPos.y,(int)endPos.x] = endTem;
				return buildRec(minIndex);
			}
			openList.RemoveAt(minIndex);
			
			for(int i=0;i<dir.GetLength(0);i++)
			{
				//8方向均查找
				int x = min.x+dir[i,0];
				int y = min.y+dir[i,1];
				bool notNeed = false;
				if(x<0 || x>=mapX || y<0|| y>=mapY)
				{
					continue;
				}
				// Scans closeList linearly for each neighbour to mark cells already expanded.
				for(int j=0;j<closeList.Count;j++)
				{
					//判断此点是否已经算过
					if(x==closeList[j].x && y==closeList[j].y)
					{
						notNeed = true;
					}
				}
				
				if(table[y,x]==false && !notNeed)
				{
					int g;
					//拐斜角的时候消耗为1.4
					if(Mathf.Abs(dir[i,0]) == 1 && Mathf.Abs(dir[i,1]) == 1)
					{
						g = min.G+rate2;//1.4*10为了减少计算
					}
					//平行的时候消耗为1
					else
					{
						g = min.G+rate;
					}
					//按照经验公式计算
					int h = (Mathf.Abs((int)endPos.x-x)+Mathf.Abs((int)endPos.y-y))*rate;
					int f = g+h;
					Check paC = setBox(x,y,g,h,f,min);
					
					bool have = false;
					int num = 0;
					//查询此2维数组x,y是不是在存储Value的Vector中
					for(int j=0;j<openList.Count;j++)
					{
						if(openList[j].x==paC.x && openList[j].y==paC.y)
						{
							have = true;
							num = j;
						}
					}
					if(!have)
					{
						openList.Add(paC);//没 就添加
					}
					
					if( have && openList[num].G<min.G)
					{
						//有 并且G值 比当前的小的话
						openList[num].G = min.G+rate;
						openList[num].H = rate*(Mathf.Abs((int)endPos.x-x)+Mathf.Abs((int)endPos.y-y));
						openList[num].F = openList[num].G + openList[num].H;
						openList[num].Father = min;
					}
				}
			}
		}//while end

		//保存表信息
		table[(int)startPos.y,(int)startPos.x] = startTem;
		table[(int)endPos.y,(int)endPos.x] = endTem;
		return null;
	}

	/// <summary>
	/// Builds a fresh node on each call.
	/// </summary>
	Check setBox(int x,int y,int g,int h,int f,Check father)
	{
		return new Check(){x = x,y = y,G = g,H = h,F = f,Father = father};
	}
}

/// <summary>
/// Search node: G is the cost so far, H the heuristic, F their sum used for ordering, Father the
/// previous cell, and id the makeID key in search2.
/// </summary>
public class Check{
	public int G;
	public int H;
	public int F;
	public Check Father = null;
	public int x=0;
	public int y=0;
	public int id = 0;
}
