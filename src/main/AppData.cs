/*
 * Builds, saves and restores the game state held in AppData's tables, and draws simple framed
 * windows. NewData resets the fixed data tables, links characters to teams from the entry rosters
 * and rebuilds the per-timing script lists. SaveGame encodes each table into its own numbered byte
 * section of save_, writes save_ as one record chosen by slot and auto flag, then refreshes the
 * summary in sysSave_. LoadGame reads that record back, runs NewData first, then decodes the
 * sections; the order of fields inside each section must match what SaveGame writes. DrawWindow
 * centres a bordered window with a translated title.
 */
using System;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.io;
using kairo.unity.util;
using java.io;
using java.lang;
using java.util;
using data;
using game;

namespace main
{
	/**
	 * ゲームの全データを管理
	 */
	public partial class AppData
	{
		/// <summary>
		/// Groups characters, entries, events, items, sponsors and trainings by their timing_ value
		/// into rows 1 to 5 of checkScriptData_. Row 0 stays empty because the loop starts at 1.
		/// Each checkScriptIndex_[i] is set to its row's length, so a timing with 3 matching
		/// records gets index 3. LoadGame calls this before reading the saved indices, so the saved
		/// values replace these defaults.
		/// </summary>
		public void InitCheckScriptData()
		{
			checkScriptWait_ = 0;
			checkScriptIndex_ = new int[6];
			checkScriptData_ = JTool.MakeArray<BaseData[][]>(new int[]{6, 0});
			for(int i = 1; i < checkScriptData_.Length; i++)
			{
				// Records are collected in a fixed order: characters, then entries, events, items,
				// sponsors and trainings. That order decides each record's position within its
				// row.
				Vector timingData = new Vector();
				for(int j = 0; j < characters_.Length; j++)
				{
					if(characters_[j] != null && characters_[j].timing_ == i)
					{
						timingData.AddElement(characters_[j]);
					}
				}
				for(int j = 0; j < entryData_.Length; j++)
				{
					if(entryData_[j] != null && entryData_[j].timing_ == i)
					{
						timingData.AddElement(entryData_[j]);
					}
				}
				for(int j = 0; j < eventData_.Length; j++)
				{
					if(eventData_[j] != null && eventData_[j].timing_ == i)
					{
						timingData.AddElement(eventData_[j]);
					}
				}
				for(int j = 0; j < itemData_.Length; j++)
				{
					if(itemData_[j] != null && itemData_[j].timing_ == i)
					{
						timingData.AddElement(itemData_[j]);
					}
				}
				for(int j = 0; j < sponsorData_.Length; j++)
				{
					if(sponsorData_[j] != null && sponsorData_[j].timing_ == i)
					{
						timingData.AddElement(sponsorData_[j]);
					}
				}
				for(int j = 0; j < trainingData_.Length; j++)
				{
					if(trainingData_[j] != null && trainingData_[j].timing_ == i)
					{
						timingData.AddElement(trainingData_[j]);
					}
				}
				// The collected records are copied into an array of exactly the matched count,
				// casting each one to BaseData.
				checkScriptData_[i] = new BaseData[timingData.Size()];
				for(int j = 0; j < timingData.Size(); j++)
				{
					checkScriptData_[i][j] = (BaseData)timingData.ElementAt(j);
				}
				checkScriptIndex_[i] = checkScriptData_[i].Length;
			}
		}

		/** 
		 * ステータスを初期化
		 */
		public void NewData()
		{
			// chipModels_ may hold null slots, which are skipped. The other tables are called
			// without a null check, so every slot in them is expected to be filled.
			for(int i = 0; i < chipModels_.Length; i++)
			{
				if(chipModels_[i] != null)
				{
					chipModels_[i].NewGame();
				}
			}
			for(int i = 0; i < characters_.Length; i++)
			{
				characters_[i].NewGame();
			}
			for(int i = 0; i < teamData_.Length; i++)
			{
				teamData_[i].NewGame();
			}
			for(int i = 0; i < circuitData_.Length; i++)
			{
				circuitData_[i].NewGame();
			}
			for(int i = 0; i < entryData_.Length; i++)
			{
				entryData_[i].NewGame();
			}
			for(int i = 0; i < sponsorData_.Length; i++)
			{
				sponsorData_[i].NewGame();
			}
			for(int i = 0; i < carData_.Length; i++)
			{
				carData_[i].NewGame();
			}
			for(int i = 0; i < driveData_.Length; i++)
			{
				driveData_[i].NewGame();
			}
			for(int i = 0; i < itemData_.Length; i++)
			{
				itemData_[i].NewGame();
			}
			for(int i = 0; i < trainingData_.Length; i++)
			{
				trainingData_[i].NewGame();
			}
			for(int i = 0; i < partsTypeData_.Length; i++)
			{
				partsTypeData_[i].NewGame();
			}
			for(int i = 0; i < partsData_.Length; i++)
			{
				partsData_[i].NewGame();
			}
			// Column 2 of each racers_ row holds a character index, or -1 for none, and column 0
			// is copied into that character's team_. For example, the row {4, x, 17} sets
			// characters_[17].team_ to 4. LoadGame repeats this after decoding the entries.
			for(int i = 0; i < entryData_.Length; i++)
			{
				for(int j = 0; j < entryData_[i].racers_.Length; j++)
				{
					int h = entryData_[i].racers_[j][2];
					if(h != -1)
					{
						characters_[h].team_ = entryData_[i].racers_[j][0];
					}
				}
			}
			// The script lists are rebuilt after the resets, so they are built from the reset
			// tables.
			InitCheckScriptData();
		}

		/**
		 * 保存
		 * @param auto true スタートボタンの自動保存
		 */
		public void SaveGame(bool auto)
		{
			RecordStore recordStore = null;
			ByteArrayOutputStream baos = null;
			try
			{
				// Before encoding, this save int is set back to its default value.
				save_.ints[13] = defSaveI_[13];
				// saveLine_ is a progress marker. If an exception escapes, it holds the last
				// marker reached; for example, 12 means a character's Serialize was under way.
				saveLine_ = 0;
				// The event counters travel as the int array of the first sub-property. LoadGame
				// copies back at most eventData_.Length of them.
				save_.pros[0].ints = eventNum_;
				saveLine_ = 1;
				// The string table is encoded into bins[18] only after every other section, so
				// strings added to it during those steps are included.
				strTable_ = new Vector();
				baos = new ByteArrayOutputStream();
				// Popup buffer layout: an int count, then for each entry a one-byte character
				// count, that many ints, an int popup number and a string.
				StreamUtil.WriteInt(baos, popupScriptBuffer_.Size());
				saveLine_ = 2;
				for(int i = 0; i < popupScriptBuffer_.Size(); i++){
					saveLine_ = 3;
					object[] buf = (object[])popupScriptBuffer_.ElementAt(i);
					saveLine_ = 4;
					int[] charas = (int[])buf[0];
					int popupNo = ((JInteger)buf[1]).IntValue();
					String tabArgs = (String)buf[2];
					saveLine_ = 5;
					StreamUtil.WriteByte(baos, (sbyte)charas.Length);
					for(int j = 0; j < charas.Length; j++)
					{
						StreamUtil.WriteInt(baos, charas[j]);
					}
					saveLine_ = 6;
					StreamUtil.WriteInt(baos, popupNo);
					StreamUtil.WriteString(baos, tabArgs);
					saveLine_ = 7;
				}
				saveLine_ = 8;
				save_.bins[5] = baos.ToByteArray();
				saveLine_ = 9;
				baos.Close();
				saveLine_ = 10;
				baos = new ByteArrayOutputStream();
				saveLine_ = 11;
				// The loop count comes from characterSource_. LoadGame reads back one record for
				// each element of its rebuilt characters_ array.
				for(int i = 0; i < characterSource_.Length; i++)
				{
					saveLine_ = 12;
					characters_[i].Serialize(baos);
					saveLine_ = 13;
				}
				saveLine_ = 14;
				save_.bins[2] = baos.ToByteArray();
				baos.Close();
				saveLine_ = 15;
				baos = new ByteArrayOutputStream();
				SerializeHumans(baos, allHumans_);
				save_.bins[1] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				// Delay events are written as an int count followed by each event's own encoding.
				StreamUtil.WriteInt(baos, delayEvents_.Size());
				for(int i = 0; i < delayEvents_.Size(); i++)
				{
					DelayEvent delayEvent = (DelayEvent)delayEvents_.ElementAt(i);
					delayEvent.Serialize(baos);
				}
				save_.bins[0] = baos.ToByteArray();
				baos.Close();
				saveLine_ = 24;
				baos = new ByteArrayOutputStream();
				// Record reports are written as a flat run of longs in i, j, k order. LoadGame
				// reads them back into a 2×2×6 array, which is 24 longs.
				for(int i = 0; i < recordReports_.Length; i++)
				{
					for(int j = 0; j < recordReports_[i].Length; j++)
					{
						for(int k = 0; k < recordReports_[i][j].Length; k++)
						{
							StreamUtil.WriteLong(baos, recordReports_[i][j][k]);
						}
					}
				}
				save_.bins[3] = baos.ToByteArray();
				baos.Close();
				saveLine_ = 25;
				baos = new ByteArrayOutputStream();
				// Chip models get no count and no presence flag; only non-null slots are written.
				// LoadGame reads back into the same non-null slots, so those slots must line up
				// between save and load.
				for(int i = 0; i < chipModels_.Length; i++)
				{
					if(chipModels_[i] != null)
					{
						chipModels_[i].Serialize(baos);
					}
				}
				save_.bins[4] = baos.ToByteArray();
				baos.Close();
				saveLine_ = 26;
				baos = new ByteArrayOutputStream();
				// From here on, each table gets its own bins slot that starts with a one-byte
				// record count. Because each slot is read through its own stream, LoadGame can
				// skip surplus records without shifting any other section.
				StreamUtil.WriteByte(baos, (sbyte)circuitData_.Length);
				for(int i = 0; i < circuitData_.Length; i++)
				{
					circuitData_[i].Serialize(baos);
				}
				save_.bins[8] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)entryData_.Length);
				for(int i = 0; i < entryData_.Length; i++)
				{
					entryData_[i].Serialize(baos);
				}
				save_.bins[9] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)sponsorData_.Length);
				for(int i = 0; i < sponsorData_.Length; i++)
				{
					sponsorData_[i].Serialize(baos);
				}
				save_.bins[10] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				// sponsors_ holds ids boxed as JInteger. They are written as a byte count plus one
				// int per id.
				StreamUtil.WriteByte(baos, (sbyte)sponsors_.Size());
				for(int i = 0; i < sponsors_.Size(); i++)
				{
					int sponsorId = ((JInteger)sponsors_.ElementAt(i)).IntValue();
					StreamUtil.WriteInt(baos, sponsorId);
				}
				save_.bins[20] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)teamData_.Length);
				for(int i = 0; i < teamData_.Length; i++)
				{
					teamData_[i].Serialize(baos);
				}
				save_.bins[6] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				// This count decides how many Group objects LoadGame creates.
				StreamUtil.WriteByte(baos, (sbyte)groups_.Length);
				for(int i = 0; i < groups_.Length; i++)
				{
					groups_[i].Serialize(baos);
				}
				save_.bins[7] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)carData_.Length);
				for(int i = 0; i < carData_.Length; i++)
				{
					carData_[i].Serialize(baos);
				}
				save_.bins[11] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)driveData_.Length);
				for(int i = 0; i < driveData_.Length; i++)
				{
					driveData_[i].Serialize(baos);
				}
				save_.bins[12] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)itemData_.Length);
				for(int i = 0; i < itemData_.Length; i++)
				{
					itemData_[i].Serialize(baos);
				}
				save_.bins[13] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)trainingData_.Length);
				for(int i = 0; i < trainingData_.Length; i++)
				{
					trainingData_[i].Serialize(baos);
				}
				save_.bins[17] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)partsTypeData_.Length);
				for(int i = 0; i < partsTypeData_.Length; i++)
				{
					partsTypeData_[i].Serialize(baos);
				}
				save_.bins[19] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteByte(baos, (sbyte)partsData_.Length);
				for(int i = 0; i < partsData_.Length; i++)
				{
					partsData_[i].Serialize(baos);
				}
				save_.bins[14] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				// Each garage slot writes a boolean presence flag, followed by the car data only
				// when the slot is filled. Empty slots therefore come back as null.
				StreamUtil.WriteByte(baos, (sbyte)garage_.Length);
				for(int i = 0; i < garage_.Length; i++)
				{
					StreamUtil.WriteBoolean(baos, garage_[i] != null);
					if(garage_[i] != null)
					{
						garage_[i].Serialize(baos);
					}
				}
				save_.bins[16] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				// The wait value is written first, then every entry of checkScriptIndex_.
				StreamUtil.WriteInt(baos, checkScriptWait_);
				for(int i = 0; i < checkScriptIndex_.Length; i++)
				{
					StreamUtil.WriteInt(baos, checkScriptIndex_[i]);
				}
				save_.bins[21] = baos.ToByteArray();
				baos.Close();
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteInt(baos, strTable_.Size());
				for(int i = 0; i < strTable_.Size(); i++)
				{
					StreamUtil.WriteString(baos, (String)strTable_.ElementAt(i));
				}
				save_.bins[18] = baos.ToByteArray();
				baos.Close();
				// The record number is 1+slot for a manual save and 3+slot for an autosave. For
				// example, slot 0 maps to record 1 manually and record 3 when auto.
				recordStore = RecordStore.OpenRecordStore(0);
				recordStore.WriteRecord((auto ? 3 : 1)+currentSaveSlot_, save_.ToByteArray());
				saveLine_ = 31;
				// Three save ints are packed two decimal digits each into one summary number: 5, 3
				// and 12 give 5*10000+3*100+12 = 50312. Manual saves use index 6+slot and
				// autosaves 8+slot.
				sysSave_.ints[(auto ? 8 : 6)+currentSaveSlot_] = (save_.ints[0]*100*100) + (save_.ints[1]*100) + save_.ints[2];
				sysSave_.strs[(auto ? 8 : 6)+currentSaveSlot_] = JString.ValueOf(save_.lngs[0]);
				sysSave_.strs[(auto ? 4 : 2)+currentSaveSlot_] = save_.strs[0];
				sysSave_.ints[15] = teamData_[0].color_;
				// The summary shows one garage car and one assigned driver, each picked with
				// Random over the list's size. It falls back to 0 for the car fields and -1 for
				// the driver when the list is empty.
				Vector cars = new Vector();
				Vector drivers = new Vector();
				for(int i = 0; i < groups_.Length; i++)
				{
					if(groups_[i].driver_ != -1)
					{
						drivers.AddElement(new JInteger(groups_[i].driver_));
					}
				}
				for(int i = 0; i < garage_.Length; i++)
				{
					if(garage_[i] != null)
					{
						cars.AddElement(garage_[i]);
					}
				}
				sysSave_.ints[12] = 0;
				sysSave_.ints[14] = 0;
				if(cars.Size() > 0)
				{
					Car car = (Car)cars.ElementAt(Random(cars.Size()));
					sysSave_.ints[12] = car.base_;
					sysSave_.ints[14] = car.color_;
				}
				sysSave_.ints[13] = -1;
				if(drivers.Size() > 0)
				{
					sysSave_.ints[13] = ((JInteger)drivers.ElementAt(Random(drivers.Size()))).IntValue();
				}
				saveLine_ = 32;
				// SaveSystem runs only after the sysSave_ fields for this save are all set.
				SaveSystem();
				saveLine_ = 33;
				saveLine_ = 34;
			}
			finally
			{
				// Runs on success or failure, closing whichever stream is still referenced and the
				// record store if it was opened.
				if(baos != null)
				{
					baos.Close();
				}
				baos = null;
				if(recordStore != null)
				{
					recordStore.CloseRecordStore();
				}
				recordStore = null;
			}
		}

		/// <summary>
		/// Restores the state written by SaveGame from the record for slot and auto flag. Any
		/// exception is rethrown after the streams and the record store are closed.
		/// </summary>
		public void LoadGame(int slot, bool auto)
		{
			RecordStore recordStore = null;
			ByteArrayInputStream bais = null;
			// The chosen slot is stored and SaveSystem is called before any reading, so the slot
			// choice persists even if the load fails.
			currentSaveSlot_ = slot;
			sysSave_.ints[10] = slot;
			SaveSystem();
			int len;
			int tmpMin = 0;
			try
			{
				recordStore = RecordStore.OpenRecordStore(0);
				byte[] barr = RecordStore.ReadRecord(0, (auto ? 3 : 1)+currentSaveSlot_);
				// save_ is rebuilt from the default arrays, and Load then overlays the stored
				// bytes.
				save_ = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
				save_.Load(barr);					
				// tmpMin marks progress; in debug builds a failure logs its last value before
				// rethrowing.
				tmpMin = 1;
				// NewData resets the tables first, so any record not present in a section keeps
				// its new-game state.
				NewData();
				tmpMin = 2;
				strTable_ = new Vector();
				// The string table is read before the other sections and is skipped entirely when
				// its section is empty.
				if(save_.bins[18].Length > 0)
				{
					bais = new ByteArrayInputStream(save_.bins[18]);
					len = StreamUtil.ReadInt(bais);
					for(int i = 0; i < len; i++)
					{
						strTable_.AddElement(StreamUtil.ReadString(bais));
					}
					bais.Close();
				}
				tmpMin = 3;
				bais = new ByteArrayInputStream(save_.bins[5]);
				popupScriptBuffer_ = new Vector();
				len = StreamUtil.ReadInt(bais);
				for(int i = 0; i < len; i++)
				{
					int[] charas = new int[StreamUtil.ReadByte(bais)];
					for(int j = 0; j < charas.Length; j++)
					{
						charas[j] = StreamUtil.ReadInt(bais);
					}
					int popupNo = StreamUtil.ReadInt(bais);
					String tabArgs = StreamUtil.ReadString(bais);
					popupScriptBuffer_.AddElement(new object[]{charas, new JInteger(popupNo), tabArgs});
				}
				bais.Close();
				tmpMin = 4;
				// characters_ is rebuilt from characterSource_ and passed through AdjustDataList.
				// The number of character records read equals the resulting array's length.
				characters_ = new Character[characterSource_.Length];
				for(int i = 0; i < characterSource_.Length; i++)
				{
					characters_[i] = new Character(i, characterSource_[i]);
				}
				characters_ = (Character[])AdjustDataList(characters_, 0);
				tmpMin = 5;
				bais = new ByteArrayInputStream(save_.bins[2]);
				for(int i = 0; i < characters_.Length; i++)
				{
					characters_[i].Deserialize(bais);
				}
				bais.Close();
				tmpMin = 6;
				bais = new ByteArrayInputStream(save_.bins[1]);
				allHumans_ = DeserializeHumans(bais);
				bais.Close();
				tmpMin = 7;
				// Humans are split into three lists indexed by type_, so each type_ must fall in
				// the range 0 to 2.
				humans_ = new Vector[3];
				for(int i = 0; i < humans_.Length; i++)
				{
					humans_[i] = new Vector();
				}
				for(int i = 0; i < allHumans_.Size(); i++)
				{
					Human human = (Human)allHumans_.ElementAt(i);
					humans_[human.type_].AddElement(human);
				}
				tmpMin = 8;
				// eventNum_ is sized to the current event table and filled with the shorter of the
				// two lengths. For example, 120 saved counters against 100 events copies 100;
				// fewer saved counters leave the rest at 0.
				eventNum_ = new int[eventData_.Length];
				len = save_.pros[0].ints.Length;
				if(len > eventNum_.Length)
				{
					len = eventNum_.Length;
				}
				JSystem.Arraycopy(save_.pros[0].ints, 0, 
						eventNum_, 0, len);
				tmpMin = 9;
				delayEvents_ = new Vector();
				bais = new ByteArrayInputStream(save_.bins[0]);
				len = StreamUtil.ReadInt(bais);
				for(int i = 0; i < len; i++)
				{
					DelayEvent delayEvent = new DelayEvent();
					delayEvent.Deserialize(bais);
					delayEvents_.AddElement(delayEvent);
				}
				bais.Close();
				tmpMin = 10;
				bais = new ByteArrayInputStream(save_.bins[3]);
				// Any read failure in this section is swallowed. The rest of the array stays as
				// created, and the load continues.
				try
				{
					recordReports_ = JTool.MakeArray<long[][][]>(new int[]{2, 2, 6});
					for(int i = 0; i < recordReports_.Length; i++)
					{
						for(int j = 0; j < recordReports_[i].Length; j++)
						{
							for(int k = 0; k < recordReports_[i][j].Length; k++)
							{
								recordReports_[i][j][k] = StreamUtil.ReadLong(bais);
							}
						}
					}
				}
				catch(System.Exception)
				{
				}
				bais.Close();
				tmpMin = 11;
				bais = new ByteArrayInputStream(save_.bins[4]);
				for(int i = 0; i < chipModels_.Length; i++)
				{
					if(chipModels_[i] != null)
					{
						chipModels_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 12;
				bais = new ByteArrayInputStream(save_.bins[8]);
				// Saved records beyond the table's length are not read. A shorter saved count
				// leaves the later records in their reset state.
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < circuitData_.Length)
					{
						circuitData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 13;
				bais = new ByteArrayInputStream(save_.bins[9]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < entryData_.Length)
					{
						entryData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 14;
				bais = new ByteArrayInputStream(save_.bins[10]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < sponsorData_.Length)
					{
						sponsorData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 15;
				bais = new ByteArrayInputStream(save_.bins[20]);
				sponsors_ = new Vector();
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					int sponsorId = StreamUtil.ReadInt(bais);
					sponsors_.AddElement(new JInteger(sponsorId));
				}
				bais.Close();
				tmpMin = 16;
				bais = new ByteArrayInputStream(save_.bins[6]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < teamData_.Length)
					{
						teamData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 17;
				bais = new ByteArrayInputStream(save_.bins[7]);
				len = StreamUtil.ReadByte(bais);
				// Unlike the fixed tables, groups_ is sized from the saved count.
				groups_ = new Group[len];
				for(int i = 0; i < groups_.Length; i++)
				{
					groups_[i] = new Group(i);
					groups_[i].Deserialize(bais);
				}
				bais.Close();
				tmpMin = 18;
				bais = new ByteArrayInputStream(save_.bins[11]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < carData_.Length)
					{
						carData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 19;
				bais = new ByteArrayInputStream(save_.bins[12]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < driveData_.Length)
					{
						driveData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 20;
				bais = new ByteArrayInputStream(save_.bins[13]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < itemData_.Length)
					{
						itemData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 21;
				bais = new ByteArrayInputStream(save_.bins[17]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < trainingData_.Length)
					{
						trainingData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 22;
				bais = new ByteArrayInputStream(save_.bins[19]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < partsTypeData_.Length)
					{
						partsTypeData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 23;
				bais = new ByteArrayInputStream(save_.bins[14]);
				len = StreamUtil.ReadByte(bais);
				for(int i = 0; i < len; i++)
				{
					if(i < partsData_.Length)
					{
						partsData_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 24;
				bais = new ByteArrayInputStream(save_.bins[16]);
				len = StreamUtil.ReadByte(bais);
				// garage_ is likewise sized from the save. Slots whose flag is false stay null.
				garage_ = new Car[len];
				for(int i = 0; i < garage_.Length; i++)
				{
					bool hasCar = StreamUtil.ReadBoolean(bais);
					if(hasCar)
					{
						garage_[i] = new Car(0);
						garage_[i].Deserialize(bais);
					}
				}
				bais.Close();
				tmpMin = 25;
				// This must run before bins[21] is read, because it recreates checkScriptIndex_
				// that the saved values then overwrite.
				InitCheckScriptData();
				bais = new ByteArrayInputStream(save_.bins[21]);
				checkScriptWait_ = StreamUtil.ReadInt(bais);
				for(int i = 0; i < checkScriptIndex_.Length; i++)
				{
					checkScriptIndex_[i] = StreamUtil.ReadInt(bais);
				}
				bais.Close();
				tmpMin = 26;
				// A second pass over the groups runs only after every table has been decoded.
				for(int i = 0; i < groups_.Length; i++)
				{
					groups_[i].Deserialize2();
				}
				tmpMin = 27;
				// Debug builds only: when at most two sponsors have state_ 1 or 2, bonusGet_ is
				// cleared on every sponsor.
				if(Config.DEBUG)
				{
					len = 0;
					for(int i = 0; i < sponsorData_.Length; i++)
					{
						if(sponsorData_[i].state_ == 1 || sponsorData_[i].state_ == 2)
						{
							len++;
						}
					}
					if(len <= 2)
					{
						for(int i = 0; i < sponsorData_.Length; i++)
						{
							if(sponsorData_[i].bonusGet_)
							{
								sponsorData_[i].bonusGet_ = false;
							}
						}
					}
				}
				// Team links are re-derived from the loaded entry rosters, using the same rule as
				// NewData.
				for(int i = 0; i < entryData_.Length; i++)
				{
					for(int j = 0; j < entryData_[i].racers_.Length; j++)
					{
						int h = entryData_[i].racers_[j][2];
						if(h != -1)
						{
							characters_[h].team_ = entryData_[i].racers_[j][0];
						}
					}
				}
				tmpMin = 28;
				// A group doing MECWORK_DEVPARTS whose car is in STATE_DEVELOP has that car moved
				// to STATE_PARTS.
				for(int i = 0; i < groups_.Length; i++)
				{
					Group group = groups_[i];
					if(group.mecWork_ == Group.MECWORK_DEVPARTS && group.car_ != null)
					{
						if(group.car_.state_ == Car.STATE_DEVELOP)
						{
							group.car_.ChangeState(Car.STATE_PARTS);
						}
					}
				}
				tmpMin = 29;
				// When this flag is set, the saved name string is passed through GetChangeToStr
				// and save int 10 is zeroed.
				if(Assets.Scripts.data.MonkeyForBanhao.USEBANHAO)
				{
					save_.strs[0] = Assets.Scripts.data.MonkeyGaojiChange.GetChangeToStr(save_.strs[0]);
					save_.ints[10] = 0;
				}
			}
			catch(System.Exception e)
			{
				if(Config.DEBUG)
				{
					Log.Info("load err="+tmpMin, null);
				}
				throw e;
			}
			finally
			{
				if(bais != null)
				{
					bais.Close();
				}
				bais = null;
				if(recordStore != null)
				{
					recordStore.CloseRecordStore();
				}
				recordStore = null;
			}
			// Once decoded, the byte sections are dropped from save_, and SaveGame rebuilds each
			// section it writes.
			objects_.RemoveAllElements();
			for(int i = 0; i < save_.bins.Length; i++)
			{
				save_.bins[i] = new byte[0];
			}
			// Linear filtering is switched on only when save int 9 equals 1.
			canvas_.SetLinearFilterEnable(save_.ints[9] == 1);
		}

		public void DrawWindow(Graphics g, int GWidth, int GHeight, int GTop, String T_S)
		{
			// This overload centres the title on x = 120.
			DrawWindow(g, GWidth, GHeight, GTop, T_S, 120);
		}

		public void DrawWindow(Graphics g, int GWidth, int GHeight, int GTop, String T_S, int center)
		{
			// The whole label is translated first. The text before its last space is then
			// translated on its own and rejoined with the remaining suffix, so "A B 3" becomes the
			// translation of "A B" followed by " 3". Labels containing the given phrase have that
			// prefix logged.
			T_S = Language.TranslateSoftLabel(T_S);
			int i = T_S.LastIndexOf(' ');
			if(i != -1)
			{
				String s = T_S.Substring(0, i);
				if(T_S.IndexOf("投資計画書") != -1)
				{
					Log.Info(s, null);
				}
				String translated = Language.TranslateText(s, true);
				if(s != translated)
				{
					T_S = translated + T_S.Substring(i);
				}
			}
			Font f = g.GetFont(null);
			
			int screenWidth = cfg.MyConfig.SCREEN_WIDTH;
			int screenHeight = cfg.MyConfig.SCREEN_HEIGHT;
			// The window is centred on the screen and shifted down by GTop. For example, a
			// 240-wide screen with GWidth 200 gives left = 120 - 100 = 20.
			int left = screenWidth/2-GWidth/2;
			int top = screenHeight/2-GHeight/2+GTop;
			// Draws a dark outer border, a light body and a 17-pixel title-bar outline, then
			// DrawSeb paints the header across GWidth-2. Light lines finish the bottom and right
			// edges.
			g.SetColor(Graphics.GetColorOfRGB(28, 28, 28));
			g.DrawRect(left-1, top-2, GWidth+1, GHeight+2);
			g.SetColor(Graphics.GetColorOfRGB(245, 245, 245));
			g.FillRect(left, top-1, GWidth, GHeight);
			g.SetColor(Graphics.GetColorOfRGB(57, 57, 57));
			g.DrawRect(left, top-1, GWidth-1, 17);
			DrawSeb(g, left+1, top, resCom_.seb[6], resCom_.img, 0/*文字色*/, 1000, 1000, GWidth-2, -1);
			g.SetColor(Graphics.GetColorOfRGB(222, 222, 222));
			g.FillRect(left+1, top-1+GHeight, GWidth-1, 1);
			g.FillRect(left+GWidth-1, top+18, 1, GHeight-18-1);
			g.SetColor(Graphics.GetColorOfRGB(245, 255, 241));
			// The title is centred on the center argument rather than on the window, and placed 3
			// pixels below the window's top edge.
			g.DrawString(T_S, center-f.StringWidth(T_S)/2, screenHeight/2-GHeight/2-1+GTop+3);
		}

		public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2)
		{
			// This overload passes 0 as the final argument.
			DrawBox(g, BoxX1, BoxY1, BoxX2, BoxY2, 0);
		}
	}
}
