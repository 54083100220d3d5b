/*
 * Loads a race map from a byte stream and derives a drivable course and a spatial lookup from it.
 * LoadMap reads, in a fixed order, the header, placement grid, start line, tower position, inner
 * and outer course lines, wall lines, and finally a stack of map chips for every grid cell. Setup
 * must run after loading: it computes the view rectangle from the corner cells, files chips into
 * fixed-size screen buckets (bspList_), builds alternating straight and corner nodes with a
 * racing-line circle per corner, and then builds checkpoints with running distances. Destrcut,
 * RegistBsp and UnregistBsp keep mapchips_ and bspList_ in step when a chip is removed. Several
 * lookups return shared buffer arrays that the next call overwrites.
 */
namespace game {
	using main;
	using java.util;
	using data;
	using kairo.common.cfg;

	using bririlin.unity.m3d4.util3d;
	using bririlin.unity.math;
	using kairo.unity.util;
	using kairo.unity.ui;
	using java.lang;
	using java.io;

	public class Map {
		// 座標変換関連
		public const int	STEP_X				= 30;                 // ブロック大グリッドX
		public const int	STEP_Y				= 15;                 // ブロック大グリッドY
		public const int	SIZE_W				= 60;                 // ブロック小グリッドX
		public const int	SIZE_H				= 29;                 // ブロック小グリッドY
		
		// BSP
		public const int	BSP_WIDTH			= SIZE_W;
		/// <summary>
		/// Bucket size for bspList_ in draw units; CreateBspList rounds the view size up to whole
		/// buckets of this size.
		/// </summary>
		public const int	BSP_HEIGHT			= 45;
		
		// MAP初期設定
		public const int	STAFF_ENTRY_X		= 13;  // 初期位置
		public const int	STAFF_ENTRY_Y		= 1;  // 初期位置

		// コース壁設定
		public const int WALL_INSIDE = 0;
		public const int WALL_OUTSIDE = 1;

		// コースライン設定
		public const int COURSE_INSIDE = 0;
		public const int COURSE_OUTSIDE = 1;
		
		// コース設定
		public int viewX_, viewY_, viewW_, viewH_;
		/// <summary>
		/// Filled by LoadMap as raw signed bytes from the stream, with no range check here.
		/// </summary>
		public int road_;
		public int[] tire_;
		/// <summary>
		/// Static, so it is shared by every Map and set again by each constructor; the nested
		/// CornerNode reaches the course direction through it rather than through an enclosing
		/// instance.
		/// </summary>
		private static AppData apdat_;
		
		// マップチップ
		public MapChip [][][] mapchips_ = new MapChip[0][][];

		// モデルテーブル
		public MapChip[][] modelTable_;

		// 配置座標
		public int [][] grids_;
		
		// チックの処理が終了したかどうか
		public bool update_ = true;
		
		// Mapの読み込み中かどうか
		public bool loading_;

		// コース
		public CourseNode[] course_;
		/// <summary>
		/// One checkpoint per course node, in the same order as course_.
		/// </summary>
		public CheckPoint[] checkPoints_;
		/// <summary>
		/// Sum of every checkpoint's dist_, rebuilt from zero by CreateCheckPoints.
		/// </summary>
		public float totalDistance_;

		// スタートラインの情報
		public Vector3D startLinePoint_;
		/// <summary>
		/// Distance of startLinePoint_ along the first straight, measured by CreateCheckPoints from
		/// the seed checkpoint's target.
		/// </summary>
		public int startLineDist_;

		// 管制塔の.MRPMC内座標
		public int[] controlTower_;
		
		// 画面周りの情報が正しいかどうか
		public bool invalidViewInfo_;
		
		// MAP画面のキャンバス
		private Canvas canvas_;
		
		// BSPリスト
		public MapChip[][][] bspList_;
		
		// 一時使用用
		private int[] getCellLocation_tmp = new int[2];
		/// <summary>
		/// These buffers are returned directly by GetCellLocation, GetBspRect and
		/// GetMapChipPosition, so a caller must copy the values before calling the same method
		/// again.
		/// </summary>
		private int[] getBspRect_tmp1	= new int[4];
		private int[] getMapChipPosition_tmp = new int[2];
		
		// マップ壁情報
		public int [][][] wallLines_;
		/// <summary>
		/// Two floats per wall segment, read right after that segment's four line ints.
		/// </summary>
		public float[][][] wallNorms_;

		// マップコース情報
		public int [][][] courseLines_;

		// 逆走コースか？
		public int courseDirection_;
		
		/// <summary>
		/// Each construction overwrites the static apdat_, which affects every Map instance.
		/// </summary>
		public Map() {
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
		}
		
		public static readonly int[][] MERGE_TABLE = {
				new int[] { 0, 4, 4, 4 },
				new int[] { 0, 9, 2, 5 },
				new int[] { 0, 6, 8, 10 },
				new int[] { 0, 1, 7, 3 }
		};

		/// <summary>
		/// Pairs inner and outer course lines index by index, so the outer list must have at least
		/// as many points as the inner list. Each segment i to i+1 becomes a straight, and each
		/// point becomes a corner. The nodes are interleaved, the line percentages are tuned, and
		/// then a best circle is computed for every corner. It needs courseLines_ from LoadMap and
		/// at least one inner point, because course_[1] is cast to a corner.
		/// </summary>
		public void CreateCource()
		{
			int[][] innerLines = this.courseLines_[0];
			int[][] outerLines = this.courseLines_[1];
			StraightNode[] strs = new StraightNode[innerLines.Length];
			for (int i = 0; i < innerLines.Length; i++)
			{
				int[] inner = innerLines[i];
				int[] nextInner = innerLines[(i + 1) % innerLines.Length];
				int[] outer = outerLines[i];
				int[] nextOuter = outerLines[(i + 1) % outerLines.Length];

				StraightNode str = new StraightNode();
				str.inside_ = new Vector3D[] { new Vector3D(inner[0], 0, inner[1]), new Vector3D(nextInner[0], 0, nextInner[1]) };
				str.outside_ = new Vector3D[] { new Vector3D(outer[0], 0, outer[1]), new Vector3D(nextOuter[0], 0, nextOuter[1]) };
				
				// The midpoint is taken with integer halving, because the inputs are ints; the
				// width is then the distance from this midpoint to the point GetCrossPlane gives
				// on the outer segment.
				Vector3D middle = new Vector3D(inner[0] + (nextInner[0] - inner[0]) / 2, 0, inner[1] + (nextInner[1] - inner[1]) / 2);
				Vector3D outerMiddle = BririlinMath.GetCrossPlane(str.outside_[0], str.outside_[1], middle);
				
				// コースの幅を算出
				float wDist_w = middle.GetX() - outerMiddle.GetX();
				float wDist_h = middle.GetZ() - outerMiddle.GetZ();
				float wDist = wDist_w * wDist_w + wDist_h * wDist_h;
				str.width_ = (int)FastMath.Sqrt(wDist);

				// 基法線方向を取得
				Vector3D sVec = new Vector3D(
						str.inside_[1].GetX() - str.inside_[0].GetX(),
						0,
						str.inside_[1].GetZ() - str.inside_[0].GetZ());
				// Rounds the segment angle into one of 8 sectors of 45. For example, an angle of
				// 90 gives (360+45)%360=45, then (45+22)/45=1, so sector 1; an angle of 45 gives
				// sector 0.
				str.rotate_ = (int)((360 + (BririlinMath.VecToAngle(sVec.GetX(), -sVec.GetZ()) - 45)) % 360);
				str.rotate_ = ((str.rotate_ + (45 / 2)) / 45) % 8;
				// The normal is the inner segment direction rotated to (dz, -dx). It is flipped
				// when CheckReverseCourse is true, so that its side matches the course direction.
				str.normal_.Set(nextInner[1] - inner[1], 0, -(nextInner[0] - inner[0]));
				str.normal_.Normalize();

				// 外と内で長さが違う
				if (this.CheckReverseCourse())
				{
					str.normal_.Set(-str.normal_.GetX(), -str.normal_.GetY(), -str.normal_.GetZ());
				}
				wDist_w = (str.outside_[1].GetX() - str.outside_[0].GetX()) / 100;
				wDist_h = (str.outside_[1].GetZ() - str.outside_[0].GetZ()) / 100;
				float w_i_w = str.inside_[1].GetX() - str.inside_[0].GetX();
				float w_i_h = str.inside_[1].GetZ() - str.inside_[0].GetZ();
				float w_o_w = str.outside_[1].GetX() - str.outside_[0].GetX();
				float w_o_h = str.outside_[1].GetZ() - str.outside_[0].GetZ();
				// The length is the shorter of the inner and outer segments. For example, an inner
				// delta of (3,4) gives 5 and an outer delta of (6,8) gives 10, so length_ becomes
				// 5.
				if (w_i_w * w_i_w + w_i_h * w_i_h < w_o_w * w_o_w + w_o_h * w_o_h)
				{
					str.length_ = (int)FastMath.Sqrt(w_i_w * w_i_w + w_i_h * w_i_h);
				}
				else
				{
					str.length_ = (int)FastMath.Sqrt(w_o_w * w_o_w + w_o_h * w_o_h);
				}
				
				strs[i] = str;
			}
			
			// 作成
			CornerNode[] cns = new CornerNode[innerLines.Length];
			for (int i = 0; i < innerLines.Length; i++)
			{
				// Corner i sits at point i, which is the end of straight i-1 and the start of
				// straight i; so its in-angle comes from the previous straight and its out-angle
				// from this one.
				int[] prevInner = innerLines[(i - 1 + innerLines.Length) % innerLines.Length];
				int[] inner = innerLines[i];

				int[] prevOuter = outerLines[(i - 1 + outerLines.Length) % outerLines.Length];
				int[] outer = outerLines[i];
				
				StraightNode prevStr = strs[(i - 1 + strs.Length) % strs.Length];
				StraightNode str = strs[i];
				CornerNode cn = new CornerNode();
				cn.inAngle_ = prevStr.rotate_;
				cn.outAngle_ = str.rotate_;
				// The sector difference is wrapped into -3..4. For example, in 7 and out 1 gives
				// -6, which becomes 2; in 1 and out 7 gives 6, which becomes -2; a difference of
				// -4 becomes 4.
				cn.rotate_ = cn.outAngle_ - cn.inAngle_;
				if (cn.rotate_ <= -4) cn.rotate_ += 8;
				else if (cn.rotate_ > 4) cn.rotate_ -= 8;
				cn.innerPoint_.Set(inner[0], 0, inner[1]);
				cn.outerPoint_.Set(outer[0], 0, outer[1]);
				
				// 最大角度用ベクトル
				cn.clipVec_ = new Vector3D(
						AppData.ROTATE8VECTOR[cn.inAngle_][0] + AppData.ROTATE8VECTOR[cn.outAngle_][0],
						0,
						AppData.ROTATE8VECTOR[cn.inAngle_][1] + AppData.ROTATE8VECTOR[cn.outAngle_][1]);
				cn.clipVec_.Normalize();
				
				cns[i] = cn;
			}
			
			// 直線とコーナーを交互に格納
			this.course_ = new CourseNode[strs.Length + cns.Length];
			int v = 0;
			int t = 0;
			for (; v < strs.Length; ++v) {
				this.course_[t++] = strs[v];
				this.course_[t++] = cns[(v + 1) % cns.Length];
			}

			// All corners are reset to 85/10/85, and gentle corners (|rotate_| of at most 1
			// sector) get a wider clip of 40 before the neighbour checks below override values.
			foreach (CornerNode cn in cns)
			{
				cn.inLine_ = 85;
				cn.clipLine_ = 10;
				cn.outLine_ = 85;
				if (FastMath.Abs(cn.rotate_) <= 1)
				{
					cn.clipLine_ = 40;
				}
			}
			
			// そのままいくと直線付近でのコーナー干渉やらを避けるために手作りした
			// ので、必要に応じて調整し直しとか。
			
			// コーナー付近のコーナーの外線値を調整する
			// コーナー付近にコーナーがないか判定する為に各コーナーの中心座標を保持しておく
			float[][] cornerPoint = JTool.MakeArray<float[][]>(new int[] { cns.Length, 3 });
			// For each corner this stores the midpoint between its turning-side point and the
			// opposite edge point, and half that distance as a radius. The radius is doubled for
			// gentle corners, so that they count as larger in the overlap test.
			for (int i = 0; i < cns.Length; ++i) {
				CornerNode cn = cns[i];
				Vector3D p0 = cn.innerPoint_;
				Vector3D p1 = cn.outerPoint_;
				if (cn.CheckReverse()) {
					p0 = cn.outerPoint_;
					p1 = cn.innerPoint_;
				}
				float dx = p1.GetX() - p0.GetX();
				float dy = p1.GetZ() - p0.GetZ();
				cornerPoint[i][0] = p0.GetX() + dx / 2.0f;
				cornerPoint[i][1] = p0.GetZ() + dy / 2.0f;
				cornerPoint[i][2] = FastMath.Sqrt(dx * dx + dy * dy) / 2.0f;
				if (FastMath.Abs(cn.rotate_) <= 1) {
					cornerPoint[i][2] = cornerPoint[i][2] * 2;
				}
			}

			// コーナー間の隙間を調整
			for (int i = 0; i < cns.Length; ++i) {
				CornerNode cn0 = cns[i];
				CornerNode cn1 = cns[(i + 1) % cns.Length];
				float[] cp0 = cornerPoint[i];
				float[] cp1 = cornerPoint[(i + 1) % cns.Length];
				// ヘアピンはダメ
				if ((cn0.rotate_ ==  1 && cn1.rotate_ == -1) || (cn0.rotate_ == -1 && cn1.rotate_ == 1)) {
					cn0.outLine_ = 50;
				} else {
					// c0.r_300,c1.r_600で被ってるのはいやん
					// c0.outRate +85 c1.inRate +85のままだとはみ出しOK
					float sub_x = cp1[0] - cp0[0];
					float sub_y = cp1[1] - cp0[1];
					float sub_ab = sub_x * sub_x + sub_y * sub_y;
					float cns_r = cp0[2] + cp1[2];
	
					// R300 R600被りチェック
					if (sub_ab < (cns_r * 1.0f) * (cns_r * 1.0f)) {
						cn0.clipLine_ = 95;
						cn0.outLine_ = 10;
						// c1がコーナーならさらに調整
						if (FastMath.Abs(cn1.rotate_) <= 1) {
							cn0.outLine_ = 40;
						}
					} else if (sub_ab < (cns_r * 2.0f) * (cns_r * 2.0f)) {
						cn0.outLine_ = 10;
						// c1がコーナーならさらに調整
						if (FastMath.Abs(cn1.rotate_) <= 1) {
							cn0.outLine_ = 40;
						}
					} else if (sub_ab < (cns_r * 3.0f) * (cns_r * 3.0f)) {
						cn0.outLine_ = 50;
					}
				}
			}

			int cnWideCornerCnt = 0;
			// ワイドコーナー処理 半径3mかそれ以下のコーナーの内外線値を特殊調整する
			for (int i = 0; i < cns.Length; ++i) {
				CornerNode cn0 = cns[i];
				CornerNode cn1 = cns[(i + 1) % cns.Length];
				Vector3D p0 = cn0.innerPoint_;
				Vector3D p1 = cn1.innerPoint_;
				if (cn0.CheckReverse()) {
					p0 = cn0.outerPoint_;
					p1 = cn1.outerPoint_;
				}
				float dx = p1.GetX() - p0.GetX();
				float dy = p1.GetZ() - p0.GetZ();
				// Two corners whose turning-side points are under 70 apart and whose rotations add
				// up to a magnitude of 3 get a very tight clip (5) and exit (10). This overrides
				// the gap adjustment above, because it runs later.
				if (dx * dx + dy * dy < 70f * 70f && FastMath.Abs(cn0.rotate_ + cn1.rotate_) == 3) {
					cn0.clipLine_ = 5;
					cn0.outLine_ = 10;
					++cnWideCornerCnt;
				}
			}
			
			// コーナースタートは内線
			CornerNode st = (CornerNode) this.course_[1];
			st.inLine_ = 70;

			// ゴールは外線
			CornerNode ed = (CornerNode) this.course_[this.course_.Length - 1];
			ed.outLine_ = 70;
			
			// ベストコーナー算出
			for (int i = 0; i < this.course_.Length; ++i) {
				CourseNode node = this.course_[i];
				if (node.GetTypeA() == CourseNode.TYPE_CORNER) {
					this.MakeBestCornerCircle(i);
				}
			}
		}


		
		/// <summary>
		/// ベストコーナー取得
		/// </summary>
		/// <param name="node">コースノードのインデックス</param>
		private void MakeBestCornerCircle(int node)
		{
			// Relies on the alternation in course_, so the neighbours of a corner index are always
			// straights and the casts succeed.
			StraightNode sn0 = (StraightNode)this.course_[(node - 1 + this.course_.Length) % this.course_.Length];
			CornerNode cn = (CornerNode)this.course_[node];
			StraightNode sn1 = (StraightNode)this.course_[(node + 1) % this.course_.Length];
			
			Vector3D[] in0 = sn0.inside_;
			Vector3D[] in1 = sn1.inside_;
			Vector3D inV = cn.innerPoint_;
			// On a reversed corner the outer edge is the turning side, and the sign flips the
			// normals so that the offsets below move inward from that edge.
			int reverse = 1;
			if (cn.CheckReverse()) {
				in0 = sn0.outside_;
				in1 = sn1.outside_;
				inV = cn.outerPoint_;
				reverse = -1;
			}
			
			int inL = cn.inLine_;
			int outL = cn.outLine_;
			int clipL = cn.clipLine_;
			
			// コーナー前 作業用線
			Vector3D inP0 = new Vector3D(sn0.normal_.GetX() * reverse * sn0.width_ * inL / 100.0f, 0, sn0.normal_.GetZ() * reverse * sn0.width_ * inL / 100.0f);
			Vector3D inP1 = new Vector3D(sn1.normal_.GetX() * reverse * sn1.width_ * outL / 100.0f, 0, sn1.normal_.GetZ() * reverse * sn1.width_ * outL / 100.0f);
			Vector3D inP2 = new Vector3D(in0[0].GetX() + inP0.GetX(), 0, in0[0].GetZ() + inP0.GetZ());
			Vector3D inP3 = new Vector3D(in1[1].GetX() + inP1.GetX(), 0, in1[1].GetZ() + inP1.GetZ());
			// Intersects the shifted entry line (extended 1000 units forward along its sector)
			// with the shifted exit line (extended 1000 units backward), giving the apex of the
			// turn.
			Vector3D crossPoint = BririlinMath.GetCrossLine(
					inP2, new Vector3D(in0[1].GetX() + inP0.GetX() + AppData.ROTATE8VECTOR[sn0.rotate_][0] * 1000, 0, in0[1].GetZ() + inP0.GetZ() + AppData.ROTATE8VECTOR[sn0.rotate_][1] * 1000),
					inP3, new Vector3D(in1[0].GetX() + inP1.GetX() - AppData.ROTATE8VECTOR[sn1.rotate_][0] * 1000, 0, in1[0].GetZ() + inP1.GetZ() - AppData.ROTATE8VECTOR[sn1.rotate_][1] * 1000));

			// 挿入用線
			Vector3D v0 = new Vector3D();
			// v0 is the bisecting direction through the corner. An even turn uses sector
			// inAngle_+san/2, and an odd turn uses the midpoint of two adjacent sector vectors;
			// for example, inAngle_ 2 with rotate_ 1 averages sectors 2 and 3.
			int san = (cn.rotate_ + 8) % 8;
			if (san % 2 == 0) {
				int a = (cn.inAngle_ + san / 2) % 8;
				v0.Set(AppData.ROTATE8VECTOR[a][0], 0, AppData.ROTATE8VECTOR[a][1]);
			} else {
				int a = (cn.inAngle_ + san / 2) % 8;
				int b = (a + 1) % 8;
				v0.Set(AppData.ROTATE8VECTOR[a][0] + (AppData.ROTATE8VECTOR[b][0] - AppData.ROTATE8VECTOR[a][0]) / 2, 0,
					AppData.ROTATE8VECTOR[a][1] + (AppData.ROTATE8VECTOR[b][1] - AppData.ROTATE8VECTOR[a][1]) / 2);
			}
			
			Vector3D vp0 = new Vector3D(inV.GetX() - v0.GetX() * 1000, 0, inV.GetZ() - v0.GetZ() * 1000);
			Vector3D vp1 = new Vector3D(inV.GetX() + v0.GetX() * 1000, 0, inV.GetZ() + v0.GetZ() * 1000);

			// Cuts both shifted lines with the bisector line through the corner point, so that
			// inP2, crossPoint and inP3 form the triangle whose circles are measured next.
			inP2 = BririlinMath.GetCrossLine(inP2, crossPoint, vp0, vp1);
			inP3 = BririlinMath.GetCrossLine(crossPoint, inP3, vp0, vp1);
			
			// 内接円取得
			float[] inCircle = AppData.GetInscribedCircle(inP2.GetX(), inP2.GetZ(), crossPoint.GetX(), crossPoint.GetZ(), inP3.GetX(), inP3.GetZ());
			// 傍接円取得
			float[] ecCircle = AppData.GetEscribedCircle(inP2.GetX(), inP2.GetZ(), crossPoint.GetX(), crossPoint.GetZ(), inP3.GetX(), inP3.GetZ(), 2);
			
			// クリップライン調整した結果
			cn.bestCircleX_ = ecCircle[0] + (inCircle[0] - ecCircle[0]) * clipL / 100.0f;
			cn.bestCircleY_ = ecCircle[1] + (inCircle[1] - ecCircle[1]) * clipL / 100.0f;
			cn.bestCircleRad_ = ecCircle[2] + (inCircle[2] - ecCircle[2]) * clipL / 100.0f;
			
			// コーナーサイズが0.3m以内に収まったら、採用値を減らさずにいかにクリップラインを小さく出来るかトライする
			float leastCornerSize = 5000;
			int cornerAbsRotate = JMath.Abs(cn.rotate_);
			if (outL <= 10 && clipL <= 10) {
				leastCornerSize = 60;	// ヘアピンはでかいと曲がれない
			} else if (outL <= 50) {
				leastCornerSize = 120;
			} else if (cornerAbsRotate > 1) {
				leastCornerSize = 300;	// やっぱり直角は大きい
			}
			if (cornerAbsRotate <= 1) {
				leastCornerSize *= 2;
			}
			// Raises the clip percent from clipL until the radius falls under the limit or 90 is
			// reached. Because the loop increments after the last test, clipLine_ ends one past
			// the first percent that met the limit, and the centre and radius are then recomputed
			// at that value.
			if (cn.bestCircleRad_ >= leastCornerSize) {
				int i = clipL;
				for (; i < 90 && cn.bestCircleRad_ >= leastCornerSize; ++i) {
					cn.bestCircleRad_ = ecCircle[2] + (inCircle[2] - ecCircle[2]) * i / 100.0f;
				}
				cn.clipLine_ = i;
				cn.bestCircleX_ = ecCircle[0] + (inCircle[0] - ecCircle[0]) * i / 100.0f;
				cn.bestCircleY_ = ecCircle[1] + (inCircle[1] - ecCircle[1]) * i / 100.0f;
				cn.bestCircleRad_ = ecCircle[2] + (inCircle[2] - ecCircle[2]) * i / 100.0f;
			}
		}

		/// <summary>
		/// Builds one checkpoint per course node and accumulates distances. A seed checkpoint at
		/// the last corner (corner 0) acts as the previous checkpoint for the first straight.
		/// untilDist_ is the distance before each node; for example, a straight of 200 and a corner
		/// of 50 give untilDist_ values of 0 and 200 and a total of 250. It needs course_ and
		/// startLinePoint_ to be set first.
		/// </summary>
		public void CreateCheckPoints()
		{
			Vector vec = new Vector();
			CornerNode fCn = (CornerNode)this.course_[this.course_.Length - 1];
			CheckPoint sCp = new CheckPoint();
			if (!fCn.CheckReverse()) sCp.arcPos_ = fCn.innerPoint_;
			else sCp.arcPos_ = fCn.outerPoint_;
			sCp.targetPos_ = sCp.arcPos_;
			sCp.targetVec_ = new Vector3D(AppData.ROTATE8VECTOR[fCn.outAngle_][0], 0, AppData.ROTATE8VECTOR[fCn.outAngle_][1]);

			this.totalDistance_ = 0;

			for (int i = 0; i < this.course_.Length; ++i)
			{
				CheckPoint pCp = sCp;
				if (vec.Size() > 0)
				{
					pCp = (CheckPoint)vec.LastElement();
				}
				if (this.course_[i].GetTypeA() == CourseNode.TYPE_STRAIGHT)
				{
					CornerNode pCn = (CornerNode)this.course_[(i - 1 + this.course_.Length) % this.course_.Length];
					StraightNode cSn = (StraightNode)this.course_[i];
					CornerNode nCn = (CornerNode)this.course_[(i + 1) % this.course_.Length];
					CheckPoint cCp = new CheckPoint();
					if (!nCn.CheckReverse()) cCp.targetPos_ = nCn.innerPoint_;
					else cCp.targetPos_ = nCn.outerPoint_;
					cCp.targetVec_ = new Vector3D(AppData.ROTATE8VECTOR[cSn.rotate_][0] + AppData.ROTATE8VECTOR[nCn.outAngle_][0], 0, AppData.ROTATE8VECTOR[cSn.rotate_][1] + AppData.ROTATE8VECTOR[nCn.outAngle_][1]);

					Vector3D v0 = pCp.targetPos_;
					Vector3D v1 = cCp.targetPos_;
					// The straight's length is taken from BririlinMath.DotProduct, using the
					// previous target, a point one sector-step along this straight, and the next
					// corner's turning-side point.
					float cDist = BririlinMath.DotProduct(v0.GetX(), v0.GetZ(), v0.GetX() + AppData.ROTATE8VECTOR[cSn.rotate_][0], v0.GetZ() + AppData.ROTATE8VECTOR[cSn.rotate_][1], v1.GetX(), v1.GetZ());
					
					cCp.dist_ = cDist;
					cCp.untilDist_ = this.totalDistance_;
					cCp.rotate_ = cSn.rotate_;
					vec.AddElement(cCp);
					
					// スタートラインの距離
					if (i == 0) {
						this.startLineDist_ = (int)BririlinMath.DotProduct(v0.GetX(), v0.GetZ(), v0.GetX() + AppData.ROTATE8VECTOR[cSn.rotate_][0], v0.GetZ() + AppData.ROTATE8VECTOR[cSn.rotate_][1], 
							this.startLinePoint_.GetX(), this.startLinePoint_.GetZ());
					}

					this.totalDistance_ += cCp.dist_;
				}
				else
				{
					StraightNode pSn = (StraightNode)this.course_[(i - 1 + this.course_.Length) % this.course_.Length];
					CornerNode cCn = (CornerNode)this.course_[i];
					StraightNode nSn = (StraightNode)this.course_[(i + 1) % this.course_.Length];
					CheckPoint cCp = new CheckPoint();
					
					if (!cCn.CheckReverse()) cCp.arcPos_ = cCn.innerPoint_;
					else cCp.arcPos_ = cCn.outerPoint_;
					cCp.targetPos_ = cCp.arcPos_;
					
					// 移動座標終点
					cCp.targetVec_ = new Vector3D(AppData.ROTATE8VECTOR[cCn.outAngle_][0], 0, AppData.ROTATE8VECTOR[cCn.outAngle_][1]);
					
					// 中心座標終点算出用
					if (!cCn.CheckReverse()) {
						cCp.arcVec1_ = pSn.normal_;
						cCp.arcVec2_ = nSn.normal_;
					} else {
						cCp.arcVec1_ = new Vector3D(-pSn.normal_.GetX(), 0, -pSn.normal_.GetZ());
						cCp.arcVec2_ = new Vector3D(-nSn.normal_.GetX(), 0, -nSn.normal_.GetZ());
					}
					
					cCp.arcNormal1_ = pSn.normal_;
					cCp.arcNormal2_ = nSn.normal_;
					
					// 角度
					cCp.arcAngle_ = BririlinMath.VecToAngle(cCp.arcVec1_.GetX(), cCp.arcVec1_.GetZ(), cCp.arcVec2_.GetX(), cCp.arcVec2_.GetZ());
					// Angles above 180 are wrapped by subtracting 360; for example, 270 becomes
					// -90.
					if (cCp.arcAngle_ > 180) cCp.arcAngle_ -= 360;
					
					// 距離生成
					// 赤点から終点迄の距離
					cCp.untilDist_ = this.totalDistance_;
					
					// 半径算出用ベクトル
					Vector3D vp0 = new Vector3D(cCp.arcPos_.GetX() + pSn.normal_.GetX() * pSn.width_,0,cCp.arcPos_.GetZ() +  pSn.normal_.GetZ() * pSn.width_);
					Vector3D vp1 = new Vector3D(cCp.arcPos_.GetX() + nSn.normal_.GetX() * nSn.width_,0,cCp.arcPos_.GetZ() +  nSn.normal_.GetZ() * nSn.width_);
					float[] cir = BririlinMath.GetInscribedCircle(cCp.arcPos_.GetX(), cCp.arcPos_.GetZ(), vp0.GetX(), vp0.GetZ(), vp1.GetX(), vp1.GetZ());
					// The corner length is pi times the inscribed radius of the triangle formed by
					// the corner point and its two width-offset points.
					cCp.dist_ = 3.1415927f * cir[2];
					vec.AddElement(cCp);

					this.totalDistance_ += cCp.dist_;
				}
			}
			
			// 配列格納
			this.checkPoints_ = new CheckPoint[vec.Size()];
			for (int i = 0; i < this.checkPoints_.Length; ++i)
			{
				this.checkPoints_[i] = (CheckPoint)vec.ElementAt(i);
			}
		}
		
		/// <summary>
		/// Only reads the map data; Setup must be called afterwards to build the view, buckets,
		/// course and checkpoints.
		/// </summary>
		public void Init(byte [] source)
		{
			LoadMap(source);
			this.loading_ = true;
			
			try
			{
				
			}
			finally
			{
				this.loading_ = false;
			}
		}
		
		/// <summary>
		/// The order matters: CreateBspList uses the view size and origin from UpdateViewRange, and
		/// CreateCheckPoints reads the course_ built by CreateCource.
		/// </summary>
		public void Setup()
		{
			UpdateViewRange();
			this.invalidViewInfo_ = true;
			
			CreateBspList();
			CreateCource();
			CreateCheckPoints();
			
			AppData.GetInstance().frmRace_.ResetOffscreen();
		}
		
		public void LoadMap(byte [] source)
		{
			this.loading_ = true;
			AppData.Gc();

			ByteArrayInputStream si = null;
			
			try
			{
				si = new ByteArrayInputStream(source);
				
				// size information
				int gridWidth			= StreamUtil.ReadByte(si) & 0xff;
				int gridHeight			= StreamUtil.ReadByte(si) & 0xff;
				
				// road color (Area setting)
				this.road_				= StreamUtil.ReadByte(si);
				this.tire_				= new int[2];
				this.tire_[0]			= StreamUtil.ReadByte(si);
				this.tire_[1]			= StreamUtil.ReadByte(si);

				// reverse direction
				this.courseDirection_	= StreamUtil.ReadByte(si);

				// Part.set position
				int gridNum				= StreamUtil.ReadByte(si);
				grids_					= JTool.MakeArray<int[][]>(new int[] { gridNum, 2 });
				for (int i = 0; i < grids_.Length; i++) {
					grids_[i][0]		= StreamUtil.ReadShort(si);
					grids_[i][1]		= StreamUtil.ReadShort(si);
				}

				// スタートラインとその方向
				int startLineX				= StreamUtil.ReadInt(si);
				int startLineY				= StreamUtil.ReadInt(si);
				// Directions 0-3 move the start point by 10 on X and 5 on Y; for example,
				// direction 2 turns (100,200) into (110,195). Any other value leaves it unchanged.
				if (this.courseDirection_ == 0) {
					startLineX -= 10;
					startLineY += 5;
				} else if (this.courseDirection_ == 1) {
					startLineX -= 10;
					startLineY -= 5;
				} else if (this.courseDirection_ == 2) {
					startLineX += 10;
					startLineY -= 5;
				} else if (this.courseDirection_ == 3) {
					startLineX += 10;
					startLineY += 5;
				}
				this.startLinePoint_		= new Vector3D(startLineX, 0, startLineY);
				
				// 管制塔の.MRPMC内座標
				this.controlTower_		= new int[2];
				this.controlTower_[0]		= StreamUtil.ReadShort(si);
				this.controlTower_[1]		= StreamUtil.ReadShort(si);

				// ライン取得
				this.courseLines_ = new int[2][][];
				for (int i = 0; i < this.courseLines_.Length; ++i) {
					int lineCount	= StreamUtil.ReadByte(si);
					this.courseLines_[i] = JTool.MakeArray<int[][]>(new int[] { lineCount, 2 });
					for (int j = 0; j < lineCount; ++j) {
						this.courseLines_[i][j][0]		= StreamUtil.ReadShort(si);
						this.courseLines_[i][j][1]		= StreamUtil.ReadShort(si);
					}
				}
				
				// 壁位置情報読み込み
				wallLines_ = JTool.MakeArray<int[][][]>(new int[] { 2, 0 });
				wallNorms_ = JTool.MakeArray<float[][][]>(new int[] { 2, 0 });
				for (int i = 0; i < wallLines_.Length; i++) {
					int wallCount		= StreamUtil.ReadByte(si);
					wallLines_[i]		= JTool.MakeArray<int[][]>(new int[] { wallCount, 4 });
					wallNorms_[i]		= JTool.MakeArray<float[][]>(new int[] { wallCount, 2 });
					for (int j = 0; j < wallCount; j++) {
						for (int k = 0; k < wallLines_[i][j].Length; k++) {
							wallLines_[i][j][k]	= StreamUtil.ReadInt(si);
						}
						for (int k = 0; k < wallNorms_[i][j].Length; k++) {
							wallNorms_[i][j][k]	= StreamUtil.ReadFloat(si);
						}
					}
				}

				// 管制塔情報
				Vector[] towerLine = new Vector[128];
				
				// Cells are read row by row. An empty cell stays null unless it is one of the four
				// corners, which get a model-0 chip; UpdateViewRange depends on these corner cells
				// having a first chip.
				this.mapchips_	= JTool.MakeArray<MapChip[][][]>(new int[] { gridHeight, gridWidth });
				for (int i = 0; i < this.mapchips_.Length; i++) {
					// マップブロックグリッドの中身の数
					for (int j = 0; j < this.mapchips_[i].Length; j++) {
						
						int size = StreamUtil.ReadByte(si);
						
						if (size == 0) {
							// 四隅の空きグリッドには地面チップを生成
							if (j == 0 || j == this.mapchips_[0].Length - 1) {
								if (i == 0 || i == this.mapchips_.Length - 1) {
									this.mapchips_[i][j] = new MapChip[1];
									this.mapchips_[i][j][0] = new MapChip(0, j, i);
									this.mapchips_[i][j][0].SetModelId(0);
								}
							}
						} else {
							this.mapchips_[i][j] = new MapChip[size];
							MapChip[] mArray = this.mapchips_[i][j];
							for (int k = 0; k < mArray.Length; k++) {
								var mc	= this.mapchips_[i][j][k] = new MapChip(k, j, i);
								sbyte id	= StreamUtil.ReadByte(si);
								int frame = 0;

								// A set high bit means no frame byte follows and the id is the low
								// 7 bits; for example, 0x83 gives id 3 with frame 0. Otherwise the
								// next byte is the frame.
								if ((id & 0x80) != 0)
								{
									id = (sbyte)(id & 0x7f);
								}
								else
								{
									frame = StreamUtil.ReadByte(si);
								}
								
								if (id == unchecked((sbyte)-1)) {
									id = 0;
								}
								mc.SetModelId(id, frame);
								ChipModel cm = apdat_.chipModels_[id];
								// Chips whose model id_ is 5 or 6 are collected by that id and
								// copied into modelTable_ after the loop.
								if (cm.id_ == 6 || cm.id_ == 5) {
									if (towerLine[cm.id_] == null) {
										towerLine[cm.id_] = new Vector();
									}
									towerLine[cm.id_].AddElement(mc);
								}
							}
						}
					}
				}
				
				this.modelTable_ = new MapChip[towerLine.Length][];
				for (int i = 0; i < towerLine.Length; i++) {
					if (towerLine[i] == null) {
						this.modelTable_[i] = new MapChip[0];
					} else {
						this.modelTable_[i] = new MapChip[towerLine[i].Size()];
						for (int j = 0; j < this.modelTable_[i].Length; j++) {
							this.modelTable_[i][j] = (MapChip) towerLine[i].ElementAt(j);
						}
					}
				}
			}
			finally
			{
				// Runs on success or on a read failure, so the stream is closed and loading_ is
				// cleared either way; exceptions still propagate.
				if (si != null) si.Close();
				si = null;
				this.loading_ = false;
			}
		}
		
		/// <summary>
		/// Derives the view rectangle from the first chip in each of the four corner cells, then
		/// pads it by grid steps; for example, viewY_ starts one SIZE_H above the top-left chip.
		/// </summary>
		public void UpdateViewRange()
		{
			int minX = int.MaxValue, minY = int.MaxValue;
			int maxX = int.MinValue, maxY = int.MinValue;

			int MinXIndex = 0;
			int MaxXIndex = mapchips_[0].Length - 1;
			int MinYIndex = 0;
			int MaxYIndex = mapchips_.Length - 1;

			minX = mapchips_[MaxYIndex][MinXIndex][0].GetDrawX();
			maxX = mapchips_[MinYIndex][MaxXIndex][0].GetDrawX() + STEP_X * 2;
			minY = mapchips_[MinYIndex][MinXIndex][0].GetDrawY();
			maxY = mapchips_[MaxYIndex][MaxXIndex][0].GetDrawY() + SIZE_H;

			this.viewX_ = minX;
			this.viewY_ = minY - SIZE_H;
			this.viewW_ = maxX - this.viewX_;
			this.viewH_ = maxY + SIZE_H - this.viewY_ - STEP_Y;
		}

        public int GetWidthNum()
		{
			if (mapchips_.Length > 0)
			{
				return mapchips_[0].Length;
			}
			return 0;
		}

		public int GetHeightNum()
		{
			return mapchips_.Length;
		}
		
		public int[] GetCellLocation(int x, int y)
		{
			// Converts draw coordinates to isometric cell indices. The offsets 3000 and 1500 equal
			// 100 steps each and are removed after the division, so inputs down to that far below
			// zero still divide by flooring. For example, (0,0) gives 2970/30-100=-1, which halves
			// to 0, and 1515/15-100=1, which halves to 0; so the cell is (0,0).
			getCellLocation_tmp[0] = x + y * STEP_X / STEP_Y - STEP_X + 3000;
			getCellLocation_tmp[1] = y - x * STEP_Y / STEP_X + STEP_Y + 1500;
			getCellLocation_tmp[0] = (getCellLocation_tmp[0] / STEP_X - 100) / 2;
			getCellLocation_tmp[1] = (getCellLocation_tmp[1] / STEP_Y - 100) / 2;

			return getCellLocation_tmp;
		}

		/// <summary>
		/// Disposes every chip in every non-null cell and clears the grid and the model table; the
		/// map must be loaded again before further use.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < this.mapchips_.Length; i++) {
				for (int j = 0; j < this.mapchips_[i].Length; j++) {
					if (this.mapchips_[i][j] == null) continue;
					
					for (int k = 0; k < this.mapchips_[i][j].Length; k++) {
						this.mapchips_[i][j][k].Dispose();
						this.mapchips_[i][j][k] = null;
					}
					
					this.mapchips_[i][j] = null;
				}
				
				this.mapchips_[i] = null;
			}
			
			for (int i = 0; i < this.modelTable_.Length; i++) {
				if (this.modelTable_[i] == null) continue;
				
				for (int j = 0; j < this.modelTable_[i].Length; j++) {
					this.modelTable_[i][j] = null;
				}
				
				this.modelTable_[i] = null;
			}
			this.modelTable_ = null;
			
			AppData.Gc();
		}
		
		/**
		 * ブロック読み込み設定
		 */
		public void CreateBspList()
		{
			// Bucket counts round up; for example, viewW_ 250 gives (250+59)/60=5 columns.
			int x = (viewW_ + BSP_WIDTH - 1) / BSP_WIDTH;
			int y = (viewH_ + BSP_HEIGHT - 1) / BSP_HEIGHT;
			
			bspList_ = JTool.MakeArray<MapChip[][][]>(new int[] { y, x });

			for (int i = 0; i < this.mapchips_.Length; i++) {
				for (int j = 0; j < this.mapchips_[i].Length; j++) {
					if (this.mapchips_[i][j] == null) continue;
					
					for (int k = 0; k < this.mapchips_[i][j].Length; k++) {
						MapChip element = this.mapchips_[i][j][k];
						if (element == null) continue;
						
						this.RegistBsp(element);
						
						// Bucketing of a cell stops after the first chip whose CheckSpace returns
						// false, so later chips in that stack are not registered.
						if (!element.CheckSpace()) break;
					}
				}
			}
		}
		
		/// <summary>
		/// Appends the chip to every bucket its rectangle covers, growing each bucket array by one
		/// copy.
		/// </summary>
		public void RegistBsp(MapChip mc)
		{
			int[] rect = this.GetBspRect(mc);
			if (rect == null)
			{
				return;
			}
			for (int k = 0; k < rect[2]; ++k)
			{
				for (int j = 0; j < rect[3]; ++j)
				{
					int x = rect[0] + k;
					int y = rect[1] + j;

					if (this.bspList_[y][x] == null)
					{
						this.bspList_[y][x] = new MapChip[] { mc };
					}
					else
					{
						MapChip[] tmp = new MapChip[this.bspList_[y][x].Length + 1];
						JSystem.Arraycopy(this.bspList_[y][x], 0, tmp, 0, this.bspList_[y][x].Length);
						tmp[tmp.Length - 1] = mc;
						this.bspList_[y][x] = tmp;
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the first matching reference from each covered bucket; buckets that don't hold
		/// the chip are left unchanged.
		/// </summary>
		public void UnregistBsp(MapChip mc)
		{
			int[] rect = this.GetBspRect(mc);
			if (rect == null) {
				return;
			}
			for (int k = 0; k < rect[2]; ++k) {
				for (int j = 0; j < rect[3]; ++j) {

					int x = rect[0] + k;
					int y = rect[1] + j;
					
					if (this.bspList_[y][x] == null) continue;
					int index = -1;
					for (int i = 0; i < this.bspList_[y][x].Length; ++i) {
						if (mc == this.bspList_[y][x][i])
						{
							index = i;
							break;
						}
					}
					if (index == -1)
					{
						continue;
					}
					MapChip[] tmpm = new MapChip[this.bspList_[y][x].Length - 1];
					int src = 0;
					int dst = 0;
					for (; src < this.bspList_[y][x].Length; ++src) {
						if (src == index) continue;
						tmpm[dst] = this.bspList_[y][x][src];
						dst++;
					}
					this.bspList_[y][x] = tmpm;
				}
			}
		}

		/// <summary>
		/// Takes the model's bounding rectangle for the chip's current frame and moves it into
		/// view-relative space. The result is turned into bucket indices clamped to the grid, with
		/// width and height of at least 1. For example, x=130 and w=50 give left 2 and right
		/// 179/60=2, so a width of 1. A failure to get the rectangle is logged and yields null, so
		/// that chip is skipped.
		/// </summary>
		private int[] GetBspRect(MapChip mc)
		{
			if (mc == null) {
				return null;
			}
			ChipModel model = mc.GetModel();
			short[] rect = null;
			try {
				rect = apdat_.CompositeRect(rect, model.GetSeb().GetBoundingRect(mc.GetFrame()));
			} catch (System.Exception ex) {
				if (Config.PRINT) {
					Log.Info(string.Empty + model.name_ + "," + mc.GetFrame(), null);
				}
			}
			if (rect == null) {
				return null;
			}
			int x = rect[0];
			int y = rect[1];
			int w = rect[2];
			int h = rect[3];
			x += mc.GetDrawX();
			y += mc.GetDrawY();
			x -= this.viewX_;
			y -= this.viewY_;
			int left = AppData.Clamp(x / BSP_WIDTH, 0, this.bspList_[0].Length - 1);
			int top = AppData.Clamp(y / BSP_HEIGHT, 0, this.bspList_.Length - 1);
			int right = AppData.Clamp((x + w - 1) / BSP_WIDTH, 0, this.bspList_[0].Length - 1);
			int bottom = AppData.Clamp((y + h - 1) / BSP_HEIGHT, 0, this.bspList_.Length - 1);
			getBspRect_tmp1[0] = left;
			getBspRect_tmp1[1] = top;
			getBspRect_tmp1[2] = AppData.ClampMin(right - left + 1, 1);
			getBspRect_tmp1[3] = AppData.ClampMin(bottom - top + 1, 1);
			return getBspRect_tmp1;
		}
		
		/// <summary>
		/// ブロック番地からマップ上の座標を求める
		/// </summary>
		public int[] GetMapChipPosition(int xi, int yi)
		{
			int[] xy = apdat_.GetIsometric(xi, yi);
			getMapChipPosition_tmp[0] = xy[0];
			getMapChipPosition_tmp[1] = xy[1];
			return getMapChipPosition_tmp;
		}

		/// <summary>
		/// 座標からブロック取得
		/// </summary>
		public MapChip GetMapChip(float x, float y) {
			// Returns the last chip of the cell's stack, or null when the position is off the grid
			// or the cell is empty.
			var cellLoc = GetCellLocation((int)x, (int)y);

			if (!CheckDataRange(cellLoc[0], cellLoc[1]))
			{
				return null;
			}
			var items = mapchips_[cellLoc[1]][cellLoc[0]];
			if (items == null)
			{
				return null;
			}
			return items[items.Length - 1];
		}

		public MapChip[] GetMapChips(float x, float y)
		{
			var cellLoc = GetCellLocation((int)x, (int)y);

			if (!CheckDataRange(cellLoc[0], cellLoc[1]))
			{
				return null;
			}
			return mapchips_[cellLoc[1]][cellLoc[0]];
		}

		/// <summary>
		/// ブロック配列の最大数に収まっているかどうか確認
		/// </summary>
		public bool CheckDataRange(int x, int y)
		{
			if (y < 0 || mapchips_.Length <= y || x < 0 || mapchips_[y].Length <= x)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes the chip from its buckets and its cell. If it was the only chip, the same object
		/// is turned into model 0, registered again and kept, so the cell never becomes empty. The
		/// cell comes from the chip's own Xi and Yi, which must match where it is stored.
		/// </summary>
		public void Destrcut(MapChip mc, bool dust)
		{
			if (dust) {
				apdat_.AddEffectDestructSmoke(mc.GetDrawX(), mc.GetDrawY());
			}
			
			int xi = mc.GetXi();
			int yi = mc.GetYi();
			
			this.UnregistBsp(mc);
			
			// 壊した結果が０個ならグラウンドを置く
			Vector vec = new Vector();
			MapChip[] destb = this.mapchips_[yi][xi];
			for (int i = 0; i < destb.Length; i++) {
				if (mc != destb[i]) {
					vec.AddElement(destb[i]);
				}
			}
			if (vec.Size() == 0) {
				mc.SetModelId(0, 0);
				RegistBsp(mc);
				vec.AddElement(mc);
			}

			this.mapchips_[yi][xi] = new MapChip[vec.Size()];
			for (int i = 0; i < vec.Size(); i++) {
				this.mapchips_[yi][xi][i] = (MapChip) vec.ElementAt(i);
			}
			
			apdat_.frmRace_.ResetOffscreen();
		}
		/// <summary>
		/// 逆走コースならtrue
		/// </summary>
		public bool CheckReverseCourse() {
			// Directions 0 and 1 count as reversed; CreateCource flips normals and
			// CornerNode.CheckReverse inverts its result in that case.
			if (this.courseDirection_ == 1 || this.courseDirection_ == 0) return true;
			return false;
		}

		#region コース用アレコレ
		/// <summary>
		/// コース用
		/// </summary>
		public abstract class CourseNode {
			public const int TYPE_STRAIGHT = 0;
			public const int TYPE_CORNER = 1;

			public abstract int GetTypeA();
		}

		/// <summary>
		/// 直線
		/// </summary>
		public class StraightNode : CourseNode {
			public int rotate_;
			public Vector3D[] inside_;
			public Vector3D[] outside_;
			public int width_;
			
			// 直線の長さ
			public int length_;

			public Vector3D normal_;	// 言わずと知れた法線
			
			public StraightNode() {
				this.rotate_ = -1;
				this.inside_ = new Vector3D[] { new Vector3D(), new Vector3D() };
				this.outside_ = new Vector3D[] { new Vector3D(), new Vector3D() };
				this.normal_ = new Vector3D();
			}
			
			public override int GetTypeA() {
				return TYPE_STRAIGHT;
			}
		}

		/// <summary>
		/// コーナー
		/// </summary>
		public class CornerNode : CourseNode {
			public int inAngle_;
			public int outAngle_;
			public Vector3D clipVec_;
			public int rotate_;
			public Vector3D innerPoint_;
			public Vector3D outerPoint_;
			public int inLine_;
			public int clipLine_;
			public int outLine_;
			public float bestCircleX_;
			public float bestCircleY_;
			public float bestCircleRad_;
			
			public CornerNode() {
				this.innerPoint_ = new Vector3D();
				this.outerPoint_ = new Vector3D();
				this.inLine_ = 85;
				this.clipLine_ = 10;
				this.outLine_ = 85;
			}
			
			public override int GetTypeA() {
				return TYPE_CORNER;
			}
			
			/// <summary>
			/// A negative rotation marks the turning side as the outer edge, and a reversed course
			/// swaps this; it reads the course through AppData's map_, not through the Map that
			/// built this node.
			/// </summary>
			public bool CheckReverse() {
				bool b = this.rotate_ < 0;
				if (Map.apdat_.map_.CheckReverseCourse()) {
					b = !b;
				}
				return b;
			}

		}

		/// <summary>
		/// 赤点
		/// </summary>
		public class CheckPoint {
			// コーナー用
			public Vector3D arcPos_;
			public Vector3D arcVec1_;
			public Vector3D arcVec2_;
			public float arcAngle_;
			public Vector3D arcNormal1_;
			public Vector3D arcNormal2_;
			
			public float dist_;
			/// <summary>
			/// Course distance already covered before this checkpoint.
			/// </summary>
			public float untilDist_;
			
			// 直線&終点用
			public Vector3D targetPos_;
			public Vector3D targetVec_;
			
			public int rotate_;

			/// <summary>
			/// Among the checkpoints that get stored, only corner checkpoints set arcPos_.
			/// </summary>
			public bool IsCorner() {
				return arcPos_ != null;
			}
		}
		#endregion
	}
}
