using System.Globalization;
using System.Text;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System;
namespace DBS
{
	public partial class PacketDecoder
	{
		public const int FieldCount = 8;
		private const int SecondaryLengthOffset = 100;
		private static int processId;
		private static MemoryStream protocolsMemory; //memory file containing protocol definitions
		private static MemoryStream recordsMemory; // memory file contains record defintions
		private static MemoryStream fieldsMemory; // contains field definitions
		public static bool IsLoaded;
		private DateTime startTime;
		public FileStream PacketFile;
		public FileStream OutputFile;
		public FileStream ExportFile;
		private BinaryReader indexReader;
		private BinaryWriter indexWriter;
		private BinaryReader fieldReader;
		private BinaryWriter fieldWriter;
		public FileStream DataFile;
		public BinaryReader dataReader;
		public RichTextBox OutputBox; //if null the message boxes are used for error messages
		public int ErrorCount = 0;
		public PacketHeader Header;
		public int LastRecordIndex;
		public PacketDecoder()
		{
			Header.Magic = 1399614546;
			Header.Major = 1898931046;
			Header.Minor = -1421120754;
			Header.Reserved = 35;
			Header.HeaderFlags = 53;
			Header.LinkType = 1;
			Record = new RecordBuffer(1);
			for(int i = 0; i < FieldCount; i++)
			{
				Record.Fields [i].Reset(1);
			}
			Protocols = new ProtocolEntry[FieldCount];
			for(int i = 0; i < FieldCount; i++)
			{
				Protocols [i] = new ProtocolEntry(1);
			}
			candidateEntry = new ProtocolEntry(1);
			cacheKeyBuilder = new StringBuilder();
			tempBuffer = new MemoryStream();
			protocolKey = new StringBuilder();
			alternateKey = new StringBuilder();
			unknownName = new StringBuilder();
			MatchTable = new FieldMatch[200, FieldCount];
			for(int i = 0; i < 200; i++)
			{
				for(int j = 0; j < FieldCount; j++)
				{
					MatchTable [i, j].Field.Reset(1);
				}
			}
			FieldIndexTable = new FieldIndex(1);
			for(int i = 0; i < FieldIndexTable.Entries.Length; i++)
			{
				FieldIndexTable.Entries [i] = new Condition(1);
			}
			ProtocolRules = new ProtocolRule[1];
			ProtocolRules [0] = new ProtocolRule(1);
			PatternBytes = new byte[10];
			nameBuffer = new byte[20];
			BaseTime = new DateTime(1970, 1, 1);
			LinkTypeOne = "ETHER";
			LinkTypeOneFive = "WLAN";
			PppTypeName = "ETHER";
			IpTypeName = "UDP";
			IpAltName = "TCP";
			processId = System.Diagnostics.Process.GetCurrentProcess().Id;
			OpenTempFiles();
		}
		// makes the record index files ph0/ph1 and the statistics of a new read
		private void OpenTempFiles()
		{
			if(indexWriter != null)
			{
				CloseTempFiles();
			}
			FileStream indexFile = new FileStream(Application.StartupPath + "\\ph0" + processId.ToString (), FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			indexWriter = new BinaryWriter(indexFile);
			indexReader = new BinaryReader(new FileStream(indexFile.Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
			FileStream fieldFile = new FileStream(Application.StartupPath + "\\ph1" + processId.ToString (), FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			fieldWriter = new BinaryWriter(fieldFile);
			fieldReader = new BinaryReader(new FileStream(fieldFile.Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
			ExtendedOffset = 0L;
			Counters = new RecordCounters(0);
			CacheTable = new Hashtable();
		}
		// links each protocol to the parents named in its slots: parent name + value, or parent name + "?" + n when it is found by its signature
		public void LoadProtocolLinks()
		{
			protocolLinks = new Hashtable();
			Hashtable signatureCounts = new Hashtable();
			ProtocolEntry entry = new ProtocolEntry(1);
			for(int i = 0; i < 4000; i++)
			{
				entry.Read(i);
				if(entry.Name.Length == 0)
				{
					continue;
				}
				for(int j = 0; j < 6; j++)
				{
					string parent = ByteStrings.ReadText(entry.Slots [j].Label);
					if(parent.Length == 0)
					{
						break;
					}
					ProtocolReference reference = new ProtocolReference(1);
					reference.Index = i;
					reference.Name = entry.Name;
					if(j < 4 && entry.Flags [j])
					{
						int n = signatureCounts.ContainsKey(parent) ? (int) signatureCounts [parent] : 0;
						signatureCounts [parent] = n + 1;
						protocolLinks [parent + "?" + n.ToString()] = reference;
					}
					else
					{
						protocolLinks [parent + entry.Slots [j].Code.ToString()] = reference;
					}
				}
			}
		}
		private void LoadProtocolEntry(ref ProtocolEntry entry, ProtocolReference reference)
		{
			if(!entry.Open(reference.Name))
			{
				entry.Name = reference.Name;
				entry.Definition.ClearState();
			}
		}
		private static CultureInfo culture; //culture info of protocol definitions
		private static Calendar calendar; //calendar info
		public static DateTime BaseTime; //reference date/time for conversion
		public double TimeZoneOffset; // how much local time is different from that given in packets (for timezone differences)
		public Hashtable CacheTable; // list values used to calculate summary statistics
		private CacheEntry currentEntry;
		private StringBuilder cacheKeyBuilder; //used in summarising packets
		private string cacheKey; //used as hash table key in summarising packets
		public MemoryStream tempBuffer;
		public StreamWriter textWriter;
		public StreamReader textReader;
		public Queue Records; //stores the decoded records
		private static Hashtable protocolLinks;
		private static bool intelOrder;
		public int ReadOffset = 0; // record relative field position
		public int ValueStart = 0;
		public int EntryCount;
		private ProtocolDefinition currentDefinition;
		private int currentField;
		private ProtocolDefinition fallbackDefinition;
		private int fallbackIndex;
		public int ActiveFields;
		public int NextFreeField;
		public byte[] RecordData;
		private byte[] spareBytes;
		public FieldMatch[,] MatchTable;
		public int MatchCount; // number of criterion
		public FieldIndex FieldIndexTable;
		public int IndexCount;
		private Condition currentCondition;
		private FieldDefinition conditionField;
		public string ProtocolName; //protocol name of packet read
		public int recordStart;
		public RecordBuffer Record;
		public bool StopRequested = false;
		private byte[] recordBytes;
		public RecordCounters Counters;
		public int RuleCount; //number of criterion for selecting packets
		public ProtocolRule[] ProtocolRules; //conditions for packet selection
		public bool NoRules;
		public byte[] PatternBytes;
		public int PatternLength = 0;
		public long ExtendedOffset;
		public long DataOffset;
		public int WrittenCount;
		public ProtocolEntry[] Protocols;
		private StringBuilder protocolKey;
		private StringBuilder alternateKey;
		private StringBuilder unknownName;
		private ProtocolEntry candidateEntry;
		public static ProtocolReference DefaultReference;
		private int fieldSize;
		private string repeatOwner;
		public static string EthernetTypeName;
		public static string IpTypeName;
		public static string IpAltName;
		public static string VlanTypeName;
		public static string LinkTypeOne;
		public static string LinkTypeOneFive;
		public static string PppTypeName;
		public static string ArpTypeName;
		public static string UdpTypeName;
		public static string TcpTypeName;
		public static string IcmpTypeName;
		public static string DnsTypeName;
		public static string DhcpTypeName;
		public static string HttpTypeName;
		public static string SmtpTypeName;
		public static string FtpTypeName;
		private static ProtocolEntry[] summaryEntries;
		private static int summaryCount;
		private static byte[] nameBuffer;

		public void CloseTempFiles()
		{
			indexReader.Close();
			indexWriter.Close();
			File.Delete(Application.StartupPath + "\\ph0" + processId.ToString ());
			fieldReader.Close();
			fieldWriter.Close();
			File.Delete(Application.StartupPath + "\\ph1" + processId.ToString ());
		}
		public void OpenPacketFile(OpenFileDialog dialog, ref BinaryReader reader, ref FileStream stream, ref string fileName, ref long position)
		{
			dialog.DefaultExt = "pkt";
			dialog.Filter = "Packet Files(*.pkt)|*.pkt|Text Files(*.txt)|*.txt|All Files(*.*)|*.*";
			dialog.Title = "Packet File Selection(*.pkt}";
			if(!(reader == null))
			{
				reader.Close();
				stream.Close();
			}
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				fileName = dialog.FileName;
				if(!(fileName == null))
				{
					ErrorCount = 0;
					OpenTempFiles();
					stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 6000000);
					reader = new BinaryReader(stream);
					WrittenCount = 0;
					Header.Magic = reader.ReadInt32();
					Header.Major = reader.ReadInt32();
					Header.Minor = reader.ReadInt32();
					Header.Reserved = reader.ReadInt32();
					Header.HeaderFlags = reader.ReadInt32();
					Header.LinkType = reader.ReadInt32();
					if(Header.LinkType == 1)
					{
						ProtocolName = LinkTypeOne;
					}
					else if(Header.LinkType == 105)
					{
						ProtocolName = LinkTypeOneFive;
					}
					position = 24L;
				}
			}
		}
		public void CacheCurrentRecord()
		{
			cacheKeyBuilder.Length = 0;
			for(int n = 0; n < FieldCount; n++)
			{
				if(Record.Fields [n].Name.Length > 0)
				{
					cacheKeyBuilder.Append(Record.Fields [n].Name);
				}
			}
			cacheKey = cacheKeyBuilder.ToString();
			if(CacheTable.Contains(cacheKey))
			{
				currentEntry = (CacheEntry) CacheTable[cacheKey];
				currentEntry.Total = currentEntry.Total + (int) Record.Info.Length;
				currentEntry.Hits++;
				currentEntry.Children.Append(Counters.Selected - 1);
				CacheTable[cacheKey] = currentEntry;
			}
			else
			{
				currentEntry = default(CacheEntry);
				currentEntry.Total = (int) Record.Info.Length;
				currentEntry.Hits = 1;
				currentEntry.Values = new string[FieldCount];
				currentEntry.Children = new IntSequence();
				currentEntry.LastField = Counters.Selected - 1;
				currentEntry.Children.Append(Counters.Selected - 1);
				CopyFieldSnapshots(ref currentEntry);
				for(int num = 0; num < FieldCount; num++)
				{
					if(Record.Fields [num].Name.Length > 0)
					{
						currentEntry.Values [num] = Record.Fields [num].Name;
					}
				}
				CacheTable.Add(cacheKey, currentEntry);
			}
		}
		private void CopyFieldSnapshots(ref CacheEntry entry)
		{
			entry.Rule.Fields = new FieldSnapshot[FieldCount];
			for(int num = 0; num < FieldCount; num++)
			{
				entry.Rule.Fields [num].Name = Record.Fields [num].Name;
				if(Record.Fields [num].Name.Length == 0)
				{
					return;
				}
				entry.Rule.Fields [num].Value = Record.Fields [num].Value;
				entry.Rule.Fields [num].Separator = Record.Fields [num].Separator;
				entry.Rule.Fields [num].ValueText = Record.Fields [num].ValueText.ToString();
				entry.Rule.Fields [num].HexText = Record.Fields [num].HexText.ToString();
			}
		}
		public void ReadRecordsWithProgress(StatusBar statusBar, ProgressBar progressBar, ref BinaryReader reader, int start, int end, ref FileStream stream, ref long position, ref long sinceUpdate, ref long updateInterval)
		{
			textWriter = new StreamWriter(tempBuffer);
			textReader = new StreamReader(tempBuffer);
			statusBar.Panels [2].Text = "READING";
			AttachDataFile(stream);
			long num = 0L;
			bool flag = false;
			do
			{
				try
				{
					if(position >= stream.Length)
					{
						flag = true;
					}
					else
					{
						Record.Header = reader.ReadBytes(16);
						Record.Info.Length = Record.Header [8];
						Record.Info.Length += (uint) Record.Header [9] << 8;
						Record.Info.Length += (uint) Record.Header [10] << 16;
						Record.Info.Length += (uint) Record.Header [11] << 24;
						position += 16U + Record.Info.Length;
						sinceUpdate += 16U + Record.Info.Length;
						num = reader.BaseStream.Position;
						RecordData = reader.ReadBytes(ReadableLength(reader.BaseStream));
						Counters.Read++;
						if(Counters.Read - 1 < start)
						{
							continue;
						}
						if(end > 0 && Counters.Read - 1 > end)
						{
							break;
						}
						StartRecordDecode(false);
						if(RecordMatches())
						{
							WriteRecordIndex(num);
							Counters.Selected ++;
							CacheCurrentRecord();
						}
					}
				}
				catch(EndOfStreamException)
				{
					MessageBox.Show("end of file found unexpectedly");
					flag = true;
				}
				catch(Exception ex)
				{
					if(RecordMatches())
					{
						WriteRecordIndex(num);
						Counters.Selected ++;
						CacheCurrentRecord();
					}
					ErrorCount++;
					if(OutputBox == null)
					{
						MessageBox.Show("Bad protocol Definition: at record " + Counters.Selected.ToString() + " " + currentDefinition.Name + " field " + currentField.ToString() + Record.Fields [ActiveFields].Name + "\n" + ex.ToString());
					}
					else
					{
						textWriter.WriteLine("Error: " + ErrorCount.ToString());
						textWriter.WriteLine("Field Decode Error!!!");
						textWriter.WriteLine("Record Number: " + Counters.Selected.ToString());
						textWriter.WriteLine("Record:" + currentDefinition.Name + "  Field: " + currentField.ToString() + "  Protocol:" + Record.Fields [ActiveFields].Name);
						textWriter.WriteLine(" ");
						textWriter.WriteLine(ex.ToString());
						textWriter.WriteLine("___________________________________________________________________________________________________________________");
					}
				}

				if(sinceUpdate >= updateInterval)
				{
					sinceUpdate = 0L;
					statusBar.Panels [0].Text = "Read: " + Counters.Read.ToString();
					statusBar.Panels [1].Text = "Selected: " + Counters.Selected.ToString();
					statusBar.Panels [3].Text = "Errors: " + ErrorCount.ToString();
					progressBar.Value = (int) (position / 2048L);
					progressBar.Refresh();
				}
				if(ErrorCount > 50)
				{
					break;
				}
			} while(!flag);
			if(ErrorCount <= 50)
			{
				statusBar.Panels [2].Text = "Complete";
			}
			if(ErrorCount > 50)
			{
				statusBar.Panels [2].Text = "Stopped by errors!";
			}
			statusBar.Panels [0].Text = "Read: " + Counters.Read.ToString();
			statusBar.Panels [1].Text = "Selected: " + Counters.Selected.ToString();
			progressBar.Value = (int) (position / 2048L);
		}
		public bool ReadRecordsQuietly(StatusBar statusBar, ProgressBar progressBar, ref BinaryReader reader, int start, int end, ref FileStream stream, ref long position, ref long sinceUpdate, ref long updateInterval)
		{
			statusBar.Panels [0].Text = "READING";
			AttachDataFile(stream);
			long num = 0L;
			bool flag = false;
			do
			{
				try
				{
					Record.Header = reader.ReadBytes(16);
					if(Record.Header.Length < 16)
					{
						throw new System.IO.EndOfStreamException();
					}
					Record.Info.Length = Record.Header [8];
					Record.Info.Length += (uint) Record.Header [9] << 8;
					Record.Info.Length += (uint) Record.Header [10] << 16;
					Record.Info.Length += (uint) Record.Header [11] << 24;
					position += 16U + Record.Info.Length;
					sinceUpdate += 16U + Record.Info.Length;
					num = reader.BaseStream.Position;
					RecordData = reader.ReadBytes(ReadableLength(reader.BaseStream));
					Counters.Read++;
					StartRecordDecode(true);
					if( RecordMatches() | StopRequested)
					{

						WriteRecordIndex(num);
						Counters.Selected++;
					}
				}
				catch(EndOfStreamException)
				{
					flag = true;
				}
				catch(Exception ex)
				{
					
					if(OutputBox == null)
					{
						MessageBox.Show("Bad protocol Definition: at record " + Counters.Selected.ToString() + " " + currentDefinition.Name + " field " + currentField.ToString() + "\n" + Record.Fields [ActiveFields].Name + ex.ToString());
					}
					else
					{
						this.OutputBox.AppendText ( "\n");
						this.OutputBox.AppendText ("Field Decode Error!!!\n");
						this.OutputBox.AppendText ( "Record:" + currentDefinition.Name +  " Field: " +  currentField.ToString () + "Protocol:" + Record.Fields [ActiveFields].Name);
						this.OutputBox.AppendText ( "\n");
						this.OutputBox.AppendText ( ex.ToString() );
						this.OutputBox.AppendText ( "___________________________________________________________________________________________________________________\n");
					}
				}
				if(sinceUpdate >= updateInterval)
				{
					sinceUpdate = 0L;
					statusBar.Panels [1].Text = "Read: " + Counters.Read.ToString();
					statusBar.Panels [2].Text = "Selected: " + Counters.Selected.ToString();
					progressBar.Value = (int) (position / 2048L);
					progressBar.Refresh();
				}
			} while(!(RecordMatches() | StopRequested) && (!flag && (end == 0 || Counters.Read <= end)));
			statusBar.Panels [0].Text = "Complete";
			statusBar.Panels [1].Text = Counters.Read.ToString();
			statusBar.Panels [2].Text = Counters.Selected.ToString();
			progressBar.Value = (int) (position / 2048L);
			return flag;
		}
		public void LoadNextFreeField()
		{
			FileStream fileStream = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.ReadWrite);
			BinaryReader binaryReader = new BinaryReader(fileStream);
			fileStream.Seek(0L, SeekOrigin.Begin);
			NextFreeField = binaryReader.ReadInt32();
			if(NextFreeField == 0)
			{
				NextFreeField = 1;
			}
			fileStream.Close();
		}
		public void SaveNextFreeField()
		{
			fieldsMemory.Seek(0L, SeekOrigin.Begin);
			fieldsMemory.WriteByte((byte) (NextFreeField & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 8 & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 16 & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 24 & 255));
		}

		public void WriteNextFreeField(int next)
		{
			fieldsMemory.Seek(0L, SeekOrigin.Begin);
			fieldsMemory.WriteByte((byte) (next & 255));
			fieldsMemory.WriteByte((byte) (next >> 8 & 255));
			fieldsMemory.WriteByte((byte) (next >> 16 & 255));
			fieldsMemory.WriteByte((byte) (next >> 24 & 255));
		}
		public void AttachDataFile(FileStream stream)
		{
			DataFile = stream;
			dataReader = new BinaryReader(DataFile);
		}
		// clears protocol read up
		public void ClearFieldValues()
		{
			for(int num = 0; num < FieldCount; num++)
			{
				Record.Fields [num].Value = 0;
				Record.Fields [num].Name = "";
				Record.Fields [num].Size = 0;
				Record.Fields [num].IsHex = false;
				for(int num2 = 0; num2 < 6; num2++)
				{
					Record.Fields [num].Parts [num2] = 0;
					Record.Fields [num].Extras [num2] = 0;
				}
			}
		}
		public bool RecordMatches()
		{
			if(MatchCount == 0)
			{
				return true;
			}
			if(!MatchesProtocols())
			{
				return false;
			}
			if(!MatchesConditions())
			{
				return false;
			}
			return true;
		}
		private bool MatchesProtocols()
		{
			for(int num = 0; num < MatchCount; num++)
			{
				bool matched = true;
				for(int num2 = 0; num2 < Record.Fields.Length; num2++)
				{
					if(Record.Fields [num2].Name != MatchTable [num, num2].Field.Name)
					{
						matched = false;
						break;
					}
					if(MatchTable [num, num2].IsMatch)
					{
						return true;
					}
					if(Record.Fields [num2].Name.Length == 0 && MatchTable [num, num2].Field.Name.Length == 0)
					{
						return true;
					}
				}
				if(matched)
				{
					return true;
				}
			}
			return false;
		}
		private bool MatchesConditions()
		{
			for(int num = 0; num < IndexCount; num++)
			{
				for(int num2 = 0; num2 < ActiveFields; num2++)
				{
					if(Record.Fields [num2].Name == ByteStrings.ReadText(FieldIndexTable.Entries [num].KeyBytes))
					{
						currentCondition = FieldIndexTable.Entries [num];
						FindField(ref conditionField, Protocols [num2].Definition, 0, currentCondition.StartIndex, currentCondition.Path);
						if(currentCondition.IsRange == false)
						{
							if(currentCondition.Kind == 0 && conditionField.Values [0] == currentCondition.MinLimits [0])
							{
								return true;
							}
							if(currentCondition.Kind == 1 && conditionField.SignedValues [0] == currentCondition.MinValues [0])
							{
								return true;
							}
							if((currentCondition.Kind == 2 || currentCondition.Kind == 5 || currentCondition.Kind == 6 || currentCondition.Kind == 7) && conditionField.Texts [0].ToString() == currentCondition.MinText)
							{
								return true;
							}
							return false;
						}
						else
						{
							if(currentCondition.Kind == 0)
							{
								int num3 = 0;
								while(num3 < currentCondition.TermCount)
								{
									if(conditionField.Values [num3] < currentCondition.MinLimits [num3] || conditionField.Values [num3] > currentCondition.MaxLimits [num3])
									{
										return false;
									}
									num3++;
								}
								return true;
							}
							if(currentCondition.Kind == 1)
							{
								int num4 = 0;
								while(num4 < currentCondition.TermCount)
								{
									if(conditionField.SignedValues [num4] < currentCondition.MinValues [num4] || conditionField.SignedValues [num4] > currentCondition.MaxValues [num4])
									{
										return false;
									}
									num4++;
								}
								return true;
							}
						}
					}
				}
			}
			return true;
		}
		private void FindField(ref FieldDefinition field, ProtocolDefinition definition, int depth, int target, int[] path)
		{
			if(depth == target)
			{
				field = definition.Fields [path [depth]];
				return;
			}
			FindField(ref field, definition.SubProtocols [path [depth]], depth + 1, target, path);
		}
		private string ToDecimalText(string text)
		{
			if(text.StartsWith("0x") || text.StartsWith("0X"))
			{
				return int.Parse(text.Substring(2), NumberStyles.HexNumber).ToString();
			}
			return text;
		}
		public bool PassesFilters()
		{
			if(NoRules)
			{
				return true;
			}
			for(int num = 0; num < RuleCount; num++)
			{
				for(int num2 = 0; num2 <= ProtocolRules [num].LastField; num2++)
				{
					if(ProtocolRules [num].Fields [num2].Name != Record.Fields [num2].Name)
					{
						return false;
					}
				}
				if(ProtocolRules [num].PrimaryKind == 's' || ProtocolRules [num].SecondaryKind == 's')
				{
					if(ProtocolRules [num].Fields [ProtocolRules [num].LastField].ValueText != Record.Fields [ProtocolRules [num].LastField].ValueText.ToString())
					{
						return false;
					}
				}
				if(ProtocolRules [num].PrimaryKind == 'd' || ProtocolRules [num].SecondaryKind == 'd')
				{
					if(ProtocolRules [num].Fields [ProtocolRules [num].LastField].HexText != Record.Fields [ProtocolRules [num].LastField].HexText.ToString())
					{
						return false;
					}
				}
				if(ProtocolRules [num].PrimaryKind == 'p' || ProtocolRules [num].SecondaryKind == 'p')
				{
					if(ProtocolRules [num].Fields [ProtocolRules [num].LastField + 1].Name != Record.Fields [ProtocolRules [num].LastField + 1].Name)
					{
						return false;
					}
				}
			}
			if(PatternLength > 0)
			{
				bool flagx = false;
		        ReadDataRecord();
				for(int num3 = 0; num3 <= Record.Info.Length - PatternLength; num3++)
				{
					flagx = true;
					for(int num4 = 0; num4 < PatternLength; num4++)
					{
						if(RecordData [num3 + num4] != PatternBytes [num4])
						{
							flagx = false;
						}
					}
					if(flagx)
					{
						return flagx;
					}
				}
				return flagx;
			}
			return true;
		}
		public void WriteRecordIndex(long position)
		{
			try
			{
				indexWriter.Write(position);
				indexWriter.Write(Record.Header, 0, 16);
				indexWriter.Write((byte) ActiveFields);
				for(int num = 0; num < 2; num++)
				{
					indexWriter.Write(Record.Fields [num].Value);
					for(int num2 = 0; num2 < 14; num2++)
					{
						if(Record.Fields [num].Name.Length > num2)
						{
							indexWriter.Write((byte) Record.Fields [num].Name [num2]);
						}
						else
						{
							indexWriter.Write((byte) 0);
						}
					}
					indexWriter.Write(Record.Fields [num].Size);
					indexWriter.Write(Record.Fields [num].Parts [0]);
					indexWriter.Write(Record.Fields [num].Parts [1]);
					indexWriter.Write(Record.Fields [num].Parts [2]);
					indexWriter.Write(Record.Fields [num].Parts [3]);
					indexWriter.Write(Record.Fields [num].Parts [4]);
					indexWriter.Write(Record.Fields [num].Parts [5]);
					indexWriter.Write(Record.Fields [num].Parts [6]);
					indexWriter.Write(Record.Fields [num].Parts [7]);
					indexWriter.Write(Record.Fields [num].Extras [0]);
					indexWriter.Write(Record.Fields [num].Extras [1]);
					indexWriter.Write(Record.Fields [num].Extras [2]);
					indexWriter.Write(Record.Fields [num].Extras [3]);
					indexWriter.Write(Record.Fields [num].Extras [4]);
					indexWriter.Write(Record.Fields [num].Extras [5]);
					indexWriter.Write(Record.Fields [num].Extras [6]);
					indexWriter.Write(Record.Fields [num].Extras [7]);
					if(Record.Fields [num].IsHex)
					{
						indexWriter.Write((byte) 1);
					}
					else
					{
						indexWriter.Write((byte) 0);
					}
					indexWriter.Write(Record.Fields [num].Separator);
				}
				if(ActiveFields <= 2)
				{
					indexWriter.Write(-1L);
				}
				else
				{
					indexWriter.Write(ExtendedOffset);
					for(int num3 = 2; num3 < ActiveFields; num3++)
					{
						ExtendedOffset += 51L;
						fieldWriter.Write(Record.Fields [num3].Value);
						for(int num4 = 0; num4 < 14; num4++)
						{
							if(Record.Fields [num3].Name.Length > num4)
							{
								fieldWriter.Write((byte) Record.Fields [num3].Name [num4]);
							}
							else
							{
								fieldWriter.Write((byte) 0);
							}
						}
						fieldWriter.Write(Record.Fields [num3].Size);
						fieldWriter.Write(Record.Fields [num3].Parts [0]);
						fieldWriter.Write(Record.Fields [num3].Parts [1]);
						fieldWriter.Write(Record.Fields [num3].Parts [2]);
						fieldWriter.Write(Record.Fields [num3].Parts [3]);
						fieldWriter.Write(Record.Fields [num3].Parts [4]);
						fieldWriter.Write(Record.Fields [num3].Parts [5]);
						fieldWriter.Write(Record.Fields [num3].Parts [6]);
						fieldWriter.Write(Record.Fields [num3].Parts [7]);
						fieldWriter.Write(Record.Fields [num3].Extras [0]);
						fieldWriter.Write(Record.Fields [num3].Extras [1]);
						fieldWriter.Write(Record.Fields [num3].Extras [2]);
						fieldWriter.Write(Record.Fields [num3].Extras [3]);
						fieldWriter.Write(Record.Fields [num3].Extras [4]);
						fieldWriter.Write(Record.Fields [num3].Extras [5]);
						fieldWriter.Write(Record.Fields [num3].Extras [6]);
						fieldWriter.Write(Record.Fields [num3].Extras [7]);
						if(Record.Fields [num3].IsHex)
						{
							fieldWriter.Write((byte) 1);
						}
						else
						{
							fieldWriter.Write((byte) 0);
						}
						fieldWriter.Write(Record.Fields [num3].Separator);
					}
				}
				WrittenCount++;
				indexWriter.Flush();
				fieldWriter.Flush();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		public void ReadDataRecord()
		{
			DataFile.Seek(DataOffset, SeekOrigin.Begin);
			RecordData = dataReader.ReadBytes(ReadableLength(DataFile));
		}
		private int ReadableLength(Stream stream)
		{
			long remaining = Math.Max(0L, stream.Length - stream.Position);
			return (int) Math.Min((long) Record.Info.Length, remaining);
		}

		public bool LoadRecordIndex(int index)
		{
			bool result;
			try
			{
				indexReader.BaseStream.Seek(index * 135, SeekOrigin.Begin);
				ClearFieldValues();
				DataOffset = indexReader.ReadInt64();
				Record.Info.Seconds = indexReader.ReadUInt32();
				Record.Info.Fraction = indexReader.ReadUInt32();
				Record.Info.Length = indexReader.ReadUInt32();
				Record.Info.Reserved = indexReader.ReadUInt32();
				ActiveFields = indexReader.ReadByte();
				for(int i = 0 ; i < 2; ++i)
				{	
					Record.Fields [i].Value = indexReader.ReadUInt16();
					indexReader.Read(nameBuffer, 0, 14);
					Record.Fields [i].Name = ByteStrings.ReadText(nameBuffer);
					if(Record.Fields [i].Name.Length == 0)
					{
						indexReader.ReadBytes(35); // the rest of the unused field: size, parts, extras, hex flag, separator
						continue;
					}
					Record.Fields [i].Size = indexReader.ReadByte();
					for(int i2 = 0 ; i2 < 8; i2++)
					{
						Record.Fields [i].Parts [i2] = indexReader.ReadUInt16();
					}
					for(int i2 = 0 ; i2 < 8; i2++)
					{
						Record.Fields [i].Extras [i2] = indexReader.ReadUInt16();
					}
					if(indexReader.ReadByte() == 1)
					{
						Record.Fields [i].IsHex = true;
					}
					else
					{
						Record.Fields [i].IsHex = false;
					}
					Record.Fields [i].Separator = indexReader.ReadByte();
				}
				
				long num = indexReader.ReadInt64();
				if(num >= 0L)
				{
					fieldReader.BaseStream.Seek(num, SeekOrigin.Begin);
					for(int i = 2 ; i < ActiveFields; ++i)
					{
						Record.Fields [i].Value = fieldReader.ReadUInt16();
						fieldReader.Read(nameBuffer, 0, 14);
						Record.Fields [i].Name = ByteStrings.ReadText(nameBuffer);
						if(Record.Fields [i].Name.Length == 0)
							break;
						Record.Fields [i].Size = fieldReader.ReadByte();
						for(int i2 = 0 ; i2 < 8; i2++)
						{
							Record.Fields [i].Parts [i2] = fieldReader.ReadUInt16();
						}
						for(int i2 = 0 ; i2 < 8; i2++)
						{
							Record.Fields [i].Extras [i2] = fieldReader.ReadUInt16();
						}
						if(fieldReader.ReadByte() == 1)
						{
							Record.Fields [i].IsHex = true;
						}
						else
						{
							Record.Fields [i].IsHex = false;
						}
						Record.Fields [i].Separator = fieldReader.ReadByte();
					}
				}
				for(int i = 0; i < FieldCount; ++i)
				{
					Record.Fields [i].ValueText.Length = 0;
					Record.Fields [i].HexText.Length = 0;
					for(int ix = 0; ix < Record.Fields [i].Size - 1; ix++)
					{
						if (Record.Fields [i].IsHex == true)
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [ix].ToString("X2") + (char) Record.Fields [i].Separator);
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [ix].ToString("X2") + (char) Record.Fields [i].Separator);
						}
						else
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [ix].ToString() + (char) Record.Fields [i].Separator);
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [ix].ToString() + (char) Record.Fields [i].Separator);
						}
					}
					if(Record.Fields [i].Size > 0)
					{
						if(Record.Fields [i].IsHex)
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [Record.Fields [i].Size - 1].ToString("X2"));
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [Record.Fields [i].Size - 1].ToString("X2"));
						}
						else
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [Record.Fields [i].Size - 1].ToString());
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [Record.Fields [i].Size - 1].ToString());
						}
					}
				}
				result = true;
			}
			catch(EndOfStreamException)
			{
				result = false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				result = false;
			}
			return result;
		}

		public void StartRecordDecode(bool enqueue)
		{
			if(enqueue)
			{
				Records = new Queue();
				AddHeaderRecords();
			}
			ActiveFields = 0;
			ReadOffset = 0;
			recordStart = 0;
			LastRecordIndex = (int) Record.Info.Length - 1;
			ClearFieldValues();
			Record.Fields [0].Name = ProtocolName;
			ProtocolReference reference = new ProtocolReference(1);
			reference.Name = ProtocolName;
			LoadProtocolEntry(ref Protocols [0], reference);
			Protocols [0].StartPos = 0;
			DecodeNextProtocol(enqueue);
			ActiveFields++;
		}
		private void DecodeNextProtocol(bool enqueue)
		{
			protocolKey.Length = 0;
			alternateKey.Length = 0;
			Record.Fields [ActiveFields].Value = 0;
			if(ReadOffset > LastRecordIndex)
			{
				return;
			}
			Record.Fields [ActiveFields].Position = ReadOffset;
			DecodeProtocol(Protocols [ActiveFields], enqueue);
			Record.Fields [ActiveFields].ValueText.Length = 0;
			Record.Fields [ActiveFields].HexText.Length = 0;
			if(Record.Fields [ActiveFields].Value != 0)
			{
				if(Record.Fields [ActiveFields].Name == IpTypeName || Record.Fields [ActiveFields].Name == IpAltName)
				{
					if(Record.Fields [ActiveFields].Parts [0] > 0 && (Record.Fields [ActiveFields].Parts [0] < Record.Fields [ActiveFields].Extras [0] || Record.Fields [ActiveFields].Extras [0] == 0))
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Parts [0];
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
						alternateKey.Append(Record.Fields [ActiveFields].Name);
						alternateKey.Append(Record.Fields [ActiveFields].Extras [0].ToString());
					}
					else
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Extras [0];
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
						alternateKey.Append(Record.Fields [ActiveFields].Name);
						alternateKey.Append(Record.Fields [ActiveFields].Parts [0].ToString());
					}
				}
				else if(Record.Fields [ActiveFields].Name == LinkTypeOne && Record.Fields [ActiveFields].Value < 1536)
				{
					if(RecordData [14] == 255 && RecordData [15] == 255)
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("2");
					}
					else
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("1");
					}
				}
				else if(Record.Fields [ActiveFields].Name == PppTypeName && Record.Fields [ActiveFields].Value == 32923)
				{
					if(RecordData [19] == 248)
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("1");
					}
					else
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("2");
					}
				}
				else
				{
					protocolKey.Append(Record.Fields [ActiveFields].Name);
					protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
				}
				if(protocolLinks.ContainsKey(protocolKey.ToString()))
				{
					ActiveFields++;
					LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [protocolKey.ToString()]);
					Protocols [ActiveFields].StartPos = ReadOffset;
					if(ActiveFields > 7)
					{
						return;
					}
					Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
					DecodeNextProtocol(enqueue);
				}
				else
				{
					if(protocolLinks.ContainsKey(alternateKey.ToString()))
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Extras [0];
						ActiveFields++;
						LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [alternateKey.ToString()]);
						Protocols [ActiveFields].StartPos = ReadOffset;
						if(ActiveFields > 7)
						{
							return;
						}
						Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
						DecodeNextProtocol(enqueue);
					}
					else
					{
						unknownName.Length = 0;
						unknownName.Append("?");
						unknownName.Append(Record.Fields [ActiveFields].Name);
						if(Record.Fields [ActiveFields].IsHex)
						{
							unknownName.Append("0X");
							unknownName.Append(Record.Fields [ActiveFields].Value.ToString("X2"));
						}
						else
						{
							unknownName.Append(Record.Fields [ActiveFields].Value.ToString());
						}
						ActiveFields++;
						Record.Fields [ActiveFields].Name = unknownName.ToString();
						Record.Fields [ActiveFields].Value = 0;
					}
				}
			}
			else
			{
				if(ReadOffset <= LastRecordIndex - 7)
				{
					int num2 = 0;
					bool flag10 = true;
					bool flag11 = false;
					do
					{
						protocolKey.Length = 0;
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("?");
						protocolKey.Append(num2.ToString());
						if(protocolLinks.ContainsKey(protocolKey.ToString()))
						{
							flag10 = false;
							LoadProtocolEntry(ref candidateEntry, (ProtocolReference) protocolLinks [protocolKey.ToString()]);
							flag11 = true;
							for(int i = 0; i < candidateEntry.FieldCount; i++)
							{
								if(RecordData [ReadOffset + i] != candidateEntry.Signature [i])
								{
									flag11 = false;
								}
							}
							if(flag11)
							{
								ActiveFields++;
								LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [protocolKey.ToString()]);
								Protocols [ActiveFields].StartPos = ReadOffset;
								if(ActiveFields > 7)
								{
									break;
								}
								Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
								DecodeNextProtocol(enqueue);
							}
							else
							{
								num2++;
							}
						}
						else
						{
							flag10 = true;
						}
					} while(!flag10 && !flag11);
				}
			}
		}

		public void LoadDatabases()
		{
			try
			{
				if(IsLoaded)
				{
					return;
				}
				IsLoaded = true;
				protocolsMemory = new MemoryStream();
				recordsMemory = new MemoryStream();
				fieldsMemory = new MemoryStream();
				FileStream fileStream = new FileStream(Application.StartupPath + "\\protocols.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				byte[] buffer = new byte[256];
				protocolsMemory.Position = 0L;
				for(int num = 0; num < 4000; num++)
				{
					buffer = binaryReader.ReadBytes(256);
					protocolsMemory.Write(buffer, 0, 256);
				}
				binaryReader.Close();
				FileStream fileStream2 = new FileStream(Application.StartupPath + "\\records.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader binaryReader2 = new BinaryReader(fileStream2);
				recordsMemory.Position = 0L;
				for(int i = 0; i < 8000; i++)
				{
					buffer = binaryReader2.ReadBytes(256);
					recordsMemory.Write(buffer, 0, 256);
				}
				binaryReader2.Close();
				fileStream2.Close();
				FileStream fileStream3 = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader binaryReader3 = new BinaryReader(fileStream3);
				fieldsMemory.Position = 0L;
				for(int i = 0; i < 4000; i++)
				{
					buffer = binaryReader3.ReadBytes(128);
					fieldsMemory.Write(buffer, 0, 128);
				}
				binaryReader3.Close();
				fileStream3.Close();
				LoadProtocolLinks();
				LoadNextFreeField();
			}
			catch(Exception ex)
			{
				IsLoaded = false;
				MessageBox.Show(ex.ToString());
			}
		}
		public void SaveDatabases()
		{
			FileStream fileStream = new FileStream(Application.StartupPath + "\\protocols.db1", FileMode.Open, FileAccess.ReadWrite);
			protocolsMemory.WriteTo(fileStream);
			fileStream.Close();
			FileStream fileStream2 = new FileStream(Application.StartupPath + "\\records.db1", FileMode.Open, FileAccess.ReadWrite);
			recordsMemory.WriteTo(fileStream2);
			fileStream2.Close();
			FileStream fileStream3 = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.ReadWrite);
			fieldsMemory.WriteTo(fileStream3);
			fileStream3.Close();
		}
		private void ApplyDefaultCount(ref ProtocolDefinition definition, int index, int count)
		{
			if(count == 0 && definition.Fields [index].Action == 5)
			{
				definition.Fields [index].Count = definition.LongSize;
			}
			if(count == 0 && definition.Fields [index].Action == 6)
			{
				definition.Fields [index].Count = definition.LongSize;
			}
			if(count == 0 && definition.Fields [index].Action == 9)
			{
				definition.Fields [index].Count = definition.ShortSize;
				return;
			}
			if(count == 0 && definition.Fields [index].Action == 10)
			{
				definition.Fields [index].Count = definition.ShortSize;
			}
		}
		private void StoreFieldValue(ref ProtocolDefinition definition, int index, int value, int count, int pass)
		{
			// used to store values of variables of type 
			// length (they are used later to parse packets)
			if(pass > 2)
			{
				return;
			}
			if(pass != 2 && definition.Fields [index].Present)
			{
				if(definition.Fields [index].Display == 1)
				{
					Record.Fields [ActiveFields].IsHex = true;
				}
				Record.Fields [ActiveFields].Value = (ushort) value;
			}
			if(pass != 1)
			{
				switch(definition.Fields [index].SubType)
				{
					case 1 :
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int num;
						if(definition.Fields [index].Repeat == 1)
						{
							num = 1;
						}
						else
						{
							num = definition.Fields [index].EndIndex - definition.Fields [index].StartIndex;
						}
						if(num == 0)
						{
							num = 1;
						}
						int num2 = value;
						if(num2 > 1 + LastRecordIndex - ReadOffset)
						{
							num2 = 1 + LastRecordIndex - ReadOffset;
						}
						for(int num3 = definition.Fields [index].StartIndex; num3 <= definition.Fields [index].EndIndex; num3 += num)
						{
							definition.Fields [num3].Size = num2;
							if(definition.Fields [num3].FieldType == 4)
							{
								definition.SubProtocols [num3].FixedLength = num2;
							}
						}
						break;
					case 2 :
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int num4;
						if(definition.Fields [index].Repeat == 1)
						{
							num4 = 1;
						}
						else
						{
							num4 = definition.Fields [index].EndIndex - definition.Fields [index].StartIndex;
						}
						if(num4 == 0)
						{
							num4 = 1;
						}
						int num5 = value;
						if(num5 > 1 + LastRecordIndex - ReadOffset)
						{
							num5 = 1 + LastRecordIndex - ReadOffset;
						}
						for(int num6 = definition.Fields [index].StartIndex; num6 <= definition.Fields [index].EndIndex; num6 += num4)
						{
							definition.Fields [num6].Count = num5;
						}
						break;
					case 3 :
						FieldDefinition selector = definition.Fields [index], candidate = definition.Fields [index];
						int num7 = 0;
						bool flag = false;
						bool flag2 = false;
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int num8;
						if(selector.Repeat == 1)
						{
							num8 = 1;
						}
						else
						{
							num8 = selector.EndIndex - selector.StartIndex;
						}
						if(num8 == 0)
						{
							num8 = 1;
						}
						if(selector.FieldType <= 1)
						{
							for(int num9 = selector.StartIndex; num9 <= selector.EndIndex; num9 += num8)
							{
								definition.Matches [num9] = 0;
								candidate = definition.Fields [num9];
								if(candidate.Mode == 7)
								{
									flag2 = true;
									num7 = num9;
								}
								int num10 = int.Parse(ToDecimalText(candidate.LowText));
								int num11 = 0;
								if(candidate.HighText.Length > 0)
								{
									num11 = int.Parse(ToDecimalText(candidate.HighText));
								}
								if(num10 == value || (value != 0 && num11 == value))
								{
									definition.Matches [num9] = 1;
									flag = true;
								}
							}
							if(!flag && flag2)
							{
								definition.Matches [num7] = 1;
							}
						}
						else
						{
							if(selector.FieldType > 1)
							{
								for(int num12 = selector.StartIndex; num12 <= selector.EndIndex; num12 += num8)
								{
									definition.Matches [num12] = 0;
									candidate = definition.Fields [num12];
									if(ByteStrings.PrefixMatches(selector.Texts [0].ToString(), candidate.LowText))
									{
										definition.Matches [num12] = 1;
									}
									if(selector.Texts [0].Length > 0 && ByteStrings.PrefixMatches(selector.Texts [0].ToString(), candidate.HighText))
									{
										definition.Matches [num12] = 1;
									}
								}
							}
						}
						break;
					case 4 :
						if(definition.Fields [definition.Fields [index].StartIndex].Count == 0)
						{
							definition.Fields [definition.Fields [index].StartIndex].Count = 1;
						}
						definition.Repeats [definition.Fields [index].StartIndex] = value;
						if(definition.Fields [index].EndIndex != 0)
						{
							definition.Repeats [definition.Fields [index].EndIndex] = value;
							if(definition.Fields [definition.Fields [index].EndIndex].Count == 0)
							{
								definition.Fields [definition.Fields [index].EndIndex].Count = 1;
							}
						}
						break;
					case 5 :
						if(definition.Fields [definition.Fields [index].StartIndex].FieldType != 4)
						{
							int num16 = definition.Fields [index].StartIndex;
							if(definition.Fields [num16].Size != 0)
							{
								definition.Repeats [num16] = value / (definition.Fields [num16].Size * definition.Fields [num16].Count);
							}
						}
						if(definition.Fields [index].EndIndex != 0 && definition.Fields [definition.Fields [index].EndIndex].FieldType != 4)
						{
							int num17 = definition.Fields [index].EndIndex;
							if(definition.Fields [num17].Size != 0)
							{
								definition.Repeats [num17] = value / (definition.Fields [num17].Size * definition.Fields [num17].Count);
							}
						}
						if(definition.Fields [definition.Fields [index].StartIndex].FieldType == 4)
						{
							definition.Fields [definition.Fields [index].StartIndex].Size = value;
						}
						break;
					case 6 :
						definition.Fields [definition.Fields [index].StartIndex].Size = value / 8;
						if((value & 7) > 0)
						{
							definition.Fields [definition.Fields [index].StartIndex].Size ++;
						}
						if(definition.Fields [index].EndIndex != 0)
						{
							definition.Fields [definition.Fields [index].EndIndex].Size = value / 8;
							if((value & 7) > 0)
							{
								definition.Fields [definition.Fields [index].EndIndex].Size ++;
							}
						}
						break;
				}
			}
			if(pass != 2)
			{
				switch(definition.Fields [index].Action)
				{
					case 1 :
						if(definition.Fields [index].Display == 1)
						{
							Record.Fields [ActiveFields].IsHex = true;
						}
						Record.Fields [ActiveFields].Value = (ushort) value;
						break;
					case 2 :
						definition.ByteLimit = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.ByteLimit *= definition.Fields [index].Terminator;
						}
						definition.EndOffset = definition.DataStart + definition.ByteLimit - 1;
						break;
					case 3 :
						definition.ScanLength = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.ScanLength *= definition.Fields [index].Terminator;
						}
						if(definition.EndOffset > definition.DataStart + definition.ScanLength - 1)
						{
							definition.EndOffset = definition.DataStart + definition.ScanLength - 1;
						}
						LastRecordIndex = definition.DataStart + definition.ScanLength - 1;
						if(definition.ScanLength < definition.ByteLimit)
						{
							definition.ByteLimit = definition.ScanLength;
						}
						break;
					case 4 :
						definition.SubLength = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.SubLength *= definition.Fields [index].Terminator;
						}
						definition.EndOffset = ReadOffset + definition.SubLength - 1;
						break;
					case 5 :
						for(int num18 = 0; num18 < definition.Fields [index].Count; num18++)
						{
							Record.Fields [ActiveFields].Parts [num18] = (ushort) definition.Fields [index].Values [num18];
						}
						Record.Fields [ActiveFields].Separator = (byte) definition.Fields [index].Separator [0];
						break;
					case 6 :
						for(int num19 = 0; num19 < definition.Fields [index].Count; num19++)
						{
							Record.Fields [ActiveFields].Extras [num19] = (ushort) definition.Fields [index].Values [num19];
						}
						break;
					case 7 :
						definition.ShortSize = value;
						break;
					case 8 :
						definition.LongSize = value;
						break;
				}
			}
		}
		private void WriteValue(ProtocolDefinition definition, int index, long value)
		{
			for(int num = definition.Fields [index].Size - 1; num >= 0; num--)
			{
				RecordData [ReadOffset + num] = (byte) (value & 255L);
				value >>= 8;
			}
			ReadOffset += definition.Fields [index].Size;
		}
		private void WriteBits(ProtocolDefinition definition, int index, int value)
		{
			byte b;
			int num = 0;
			if(definition.Fields [index].Size == 1)
			{
				b = RecordData [ReadOffset];
				int num2 = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
				int num3 = value << num2;
				b = (byte) (b | num3);
				RecordData [ReadOffset] = b;
				if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
				{
					ReadOffset++;
				}
			}
			else
			{
				for(int num4 = 0; num4 < definition.Fields [index].Size - 1; num4++)
				{
					num = (num << 8) + RecordData [ReadOffset + num4];
				}
				int num5 = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
				int num6 = value << num5;
				num |= num6;
				for(int num7 = 0; num7 < definition.Fields [index].Size - 1; num7++)
				{
					int shift = 8 * definition.Fields [index].Size - 8 * num7;
					RecordData [ReadOffset + num7] = (byte) (num >> shift & 255);
				}
				if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8 * definition.Fields [index].Size)
				{
					ReadOffset = ReadOffset + definition.Fields [index].Size;
				}
			}
		}
		public void DecodeField(ProtocolDefinition definition, ref int index, bool enqueue, int depth, int pass)
		{
			int num = 0;
			if(ReadOffset <= definition.EndOffset)
			{
				if(definition.Matches [index] == 1)
				{
					for(int i = 0 ; i < definition.Repeats [index]; ++i)
					{
						if(definition.Fields [index].Mode == 0)
						{
							if(definition.Fields [index].Action == 5)
							{
								if(definition.Fields [index].Display == 1)
								{
									Record.Fields [ActiveFields].IsHex = true;
								}
								else
								{
									Record.Fields [ActiveFields].IsHex = false;
								}
								Record.Fields [ActiveFields].Size = (byte) definition.Fields [index].Count;
							}
							ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
							if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
							{
								EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
							}
						}
						else
						{
							if(definition.Fields [index].Mode == 1 || definition.Fields [index].Mode == 5 || definition.Fields [index].Mode == 8)
							{
								DecodeRepeated(definition, ref index, 0, depth, definition.EndOffset, enqueue, pass);
								index = 30;
								return;
							}
							if(definition.Fields [index].Mode == 2)
							{
								int num3 = ReadOffset;
								while(ReadOffset <= definition.EndOffset)
								{
									num3 = ReadOffset;
									for(int num4 = index; num4 < 30; num4++)
									{
										if(definition.Fields [num4].Count > 0)
										{
											ReadFieldValues(definition, num4, 0, definition.Fields [num4].Count, enqueue, false, 0, pass);
											if(definition.Fields [num4].FieldType != 4 && definition.Fields [num4].FieldType != 11 && enqueue)
											{
												EnqueueField(definition, num4, 0, definition.Fields [num4].Count, false, 0);
											}
										}
									}
									if(ReadOffset == num3)
									{
										break;
									}
								}
								index = 30;
								return;
							}
							if(definition.Fields [index].Mode == 3)
							{
								num = 0;
								int num5 = ReadOffset;
								while(ReadOffset <= definition.EndOffset && RecordData [ReadOffset] != definition.Fields [index].Terminator)
								{
									EnsureCapacity(definition, index, num, 1 + num, 8);
									ReadFieldValues(definition, index, num, 1 + num, enqueue, false, 0, pass);
									num++;
								}
								ValueStart = num5;
								definition.Fields [index].Count = num;
								if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
								{
									EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
								}
								if(!definition.Fields [index].Repeating)
								{
									ReadOffset++;
								}
							}
							else
							{
								if(definition.Fields [index].Mode == 4)
								{
									num = 0;
									int num6 = ReadOffset;
									while(ReadOffset < definition.EndOffset && RecordData [ReadOffset] != definition.Fields [index].Terminator)
									{
										num6 = ReadOffset;
										if(definition.Fields [index].Count > 0)
										{
											ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
										}
										if(RecordData [ReadOffset] == definition.Fields [index].Terminator)
										{
											definition.Fields [index].Matched = true;
											definition.Fields [index].MatchValue = definition.Fields [index].Terminator;
										}
										if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
										{
											EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
										}
										if(ReadOffset == num6)
										{
											break;
										}
									}
									if(!definition.Fields [index].Repeating)
									{
										ReadOffset++;
									}
									return;
								}
								else
								{
									if(definition.Fields [index].Mode == 6)
									{
										int num7 = ReadOffset;
										num = 0;
										while(ReadOffset <= definition.EndOffset)
										{
											EnsureCapacity(definition, index, num, 1 + num, 8);
											ReadFieldValues(definition, index, num, 1 + num, enqueue, false, 0, pass);
											num++;
										}
										ValueStart = num7;
										definition.Fields [index].Count = num;
										if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
										{
											EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
										}
									}
									else
									{
										if(definition.Fields [index].Mode == 9 && (ReadOffset & 1) == 1)
										{
											definition.Fields [index].Count = 1;
											definition.Fields [index].Size = 1;
											ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
											if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
											{
												EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		private void EnsureCapacity(ProtocolDefinition definition, int index, int first, int count, int extra)
		{
			int num = definition.Fields [index].Values.Length;
			if(count > num)
			{
				int num2 = count + extra - num;
				Array array = definition.Fields [index].Values;
				definition.Fields [index].Values = new ulong[count + extra];
				array.CopyTo(definition.Fields [index].Values, 0);
				array = definition.Fields [index].SignedValues;
				definition.Fields [index].SignedValues = new long[count + extra];
				array.CopyTo(definition.Fields [index].SignedValues, 0);
				array = definition.Fields [index].Texts;
				definition.Fields [index].Texts = new StringBuilder[count + extra];
				array.CopyTo(definition.Fields [index].Texts, 0);
				for(int i = num; i < num + num2; i++)
				{
					definition.Fields [index].Texts [i] = new StringBuilder();
				}
			}
		}
		private void ReadFieldValues(ProtocolDefinition definition, int index, int first, int count, bool enqueue, bool isHeader, int depth, int pass)
		{
			if(count != 0)
			{
				ulong num = 0UL;
				ValueStart = ReadOffset;
				if(ReadOffset <= definition.EndOffset)
				{
					EnsureCapacity(definition, index, first, count, 0);
					fieldSize = definition.Fields [index].Size;
					switch(definition.Fields [index].FieldType)
					{
						case 0 :
							if(definition.Fields [index].BitLength == 0)
							{
								for(int i = first; i < count; i++)
								{
									definition.Fields [index].Values [i] = 0UL;
									if(Protocols [ActiveFields].ByteOrder == 0)
									{
										for(int i2 = 0; i2 < fieldSize; i2++)
										{
											definition.Fields [index].Values [i] = (definition.Fields [index].Values [i] << 8) + RecordData [ReadOffset + i2];
										}
									}
									else
									{
										for(int i3 = fieldSize - 1; i3 >= 0; i3--)
										{
											definition.Fields [index].Values [i] = (definition.Fields [index].Values [i] << 8) + RecordData [ReadOffset + i3];
										}
									}
									ReadOffset += fieldSize;
									if(enqueue)
									{
										definition.Fields [index].Texts [i].Length = 0;
										definition.Fields [index].Texts [i].Append(definition.Fields [index].Values [i].ToString());
									}
								}
								num = definition.Fields [index].Values [0];
							}
							else
							{
								if(definition.Fields [index].BitLength > 0)
								{
									if(definition.Fields [index].Encoding == 77)
									{
										definition.Fields [index].Values [0] = 0UL;
										ulong num2 = 0UL;
										if(fieldSize == 1)
										{
											for(int j = 0; j < definition.Fields [index].BitLength; j++)
											{
												num2 = (num2 << 1) + 1UL;
											}
											int num3 = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
											num2 <<= num3;
											definition.Fields [index].Values [0] = (RecordData [ReadOffset] & num2) >> num3;
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
											{
												ReadOffset++;
											}
										}
										if(fieldSize > 1)
										{
											for(int k = 0; k < fieldSize; k++)
											{
												definition.Fields [index].Values [0] = (definition.Fields [index].Values [0] << 8) + RecordData [ReadOffset];
												ReadOffset++;
											}
											for(int l = 0; l < definition.Fields [index].BitLength; l++)
											{
												num2 = (num2 << 1) + 1UL;
											}
											int num4 = 8 * definition.Fields [index].Size - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
											num2 <<= num4;
											definition.Fields [index].Values [0] = ((definition.Fields [index].Values [0] & num2) >> num4);
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 16)
											{
												ReadOffset--;
											}
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 8)
											{
												ReadOffset--;
											}
										}
										num = definition.Fields [index].Values [0];
										if(enqueue)
										{
											definition.Fields [index].Texts [0].Length = 0;
											definition.Fields [index].Texts [0].Append(num.ToString());
										}
									}
									else
									{
										definition.Fields [index].Values [0] = 0UL;
										ulong num5 = 0UL;
										ulong num6 = 0UL;
										if(fieldSize == 1)
										{
											for(int m = 0; m < definition.Fields [index].BitLength; m++)
											{
												num6 = (num6 << 1) + 1UL;
											}
											int num7 = definition.Fields [index].BitOffset;
											num6 <<= num7;
											num5 = (RecordData [ReadOffset] & num6) >> num7;
											definition.Fields [index].Values [0] = num5;
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
											{
												ReadOffset++;
											}
										}
										if(fieldSize > 1)
										{
											for(int n = 0; n < fieldSize; n++)
											{
												definition.Fields [index].Values [0] = (definition.Fields [index].Values [0] << 8) + RecordData [ReadOffset];
												ReadOffset++;
											}
											for(int num8 = 0; num8 < definition.Fields [index].BitLength; num8++)
											{
												num6 = (num6 << 1) + 1UL;
											}
											int num9 = definition.Fields [index].BitOffset;
											num6 <<= num9;
											num5 = (definition.Fields [index].Values [0] & num6) >> num9;
											definition.Fields [index].Values [0] = num5;
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 16)
											{
												ReadOffset--;
											}
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 8)
											{
												ReadOffset--;
											}
										}
										num = definition.Fields [index].Values [0];
										if(enqueue)
										{
											definition.Fields [index].Texts [0].Length = 0;
											definition.Fields [index].Texts [0].Append(num.ToString());
										}
									}
								}
							}
							break;
						case 1 :
							for(int num10 = first; num10 < count; num10++)
							{
								definition.Fields [index].SignedValues [num10] = 0L;
								if(Protocols [ActiveFields].ByteOrder == 0)
								{
									for(int num11 = 0; num11 < definition.Fields [index].Size; num11++)
									{
										definition.Fields [index].SignedValues [num10] = (definition.Fields [index].SignedValues [num10] << 8) + RecordData [ReadOffset + num11];
									}
								}
								else
								{
									for(int num12 = definition.Fields [index].Size - 1; num12 >= 0; num12--)
									{
										definition.Fields [index].SignedValues [num10] = (definition.Fields [index].SignedValues [num10] << 8) + RecordData [ReadOffset + num12];
									}
								}
								ReadOffset += definition.Fields [index].Size;
								if(enqueue)
								{
									definition.Fields [index].Texts [num10].Length = 0;
									definition.Fields [index].Texts [num10].Append(definition.Fields [index].SignedValues [num10].ToString());
								}
							}
							num = (ulong) definition.Fields [index].SignedValues [0];
							break;
						case 2 :
							for(int num13 = first; num13 < count; num13++)
							{
								definition.Fields [index].Texts [num13].Length = 0;
								definition.Fields [index].Texts [num13].Append(ByteStrings.ReadText(RecordData, ReadOffset, definition.Fields [index].Size, LastRecordIndex));
								ReadOffset += definition.Fields [index].Size;
							}
							break;
						case 5 :
							for(int num14 = first; num14 < count; num14++)
							{
								definition.Fields [index].Texts [num14].Length = 0;
								definition.Fields [index].Texts [num14].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format));
							}
							break;
						case 6 :
							for(int num15 = first; num15 < count; num15++)
							{
								int num16 = RecordData [ReadOffset];
								ReadOffset++;
								definition.Fields [index].Texts [num15].Length = 0;
								ByteStrings.ReadText(RecordData, ref ReadOffset, num16, ref definition.Fields [index].Texts [num15]);
							}
							break;
						case 7 :
							for(int num17 = first; num17 < count; num17++)
							{
								if(definition.Fields [index].SecondaryLength == 0 && ReadOffset <= definition.EndOffset)
								{
									definition.Fields [index].Texts [num17].Length = 0;
									definition.Fields [index].Texts [num17].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format, definition.Fields [index].Terminator));
								}
								if(definition.Fields [index].SecondaryLength != 0 && ReadOffset <= definition.EndOffset - 1)
								{
									definition.Fields [index].Texts [num17].Length = 0;
									definition.Fields [index].Texts [num17].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format, definition.Fields [index].Terminator, (byte) definition.Fields [index].SecondaryLength));
								}
							}
							break;
						case 8 :
							int num18 = 0;
							ReadDomainName(ref definition, index, ref ReadOffset, ref num18);
							definition.Fields [index].Count = num18;
							count = num18;
							break;
						case 9 :
							for(int num20 = first; num20 < count; num20++)
							{
								definition.Fields [index].Texts [num20].Length = 0;
								while(ReadOffset <= definition.EndOffset && RecordData [ReadOffset] > 32 && RecordData [ReadOffset] != definition.Fields [index].Terminator)
								{
									definition.Fields [index].Texts [num20].Append((char) RecordData [ReadOffset]);
									ReadOffset++;
								}
								if(ReadOffset > definition.EndOffset)
								{
									break;
								}
								ReadOffset++;
							}
							break;
						case 10 :
							for(int num19 = first; num19 < count; num19++)
							{
								definition.Fields [index].Texts [num19].Length = 0;
								definition.Fields [index].Texts [num19].Append(ByteStrings.ReadQuoted(RecordData, ref ReadOffset));
							}
							break;
						case 3 :
							return;
						case 4 :
							if(definition.SubProtocols [index] != null)
							{
								definition.SubProtocols [index].ShortSize = definition.ShortSize;
								definition.SubProtocols [index].LongSize = definition.LongSize;
								definition.SubProtocols [index].Parent = definition;
								definition.SubProtocols [index].Name = definition.Fields [index].FieldName;
								if(enqueue)
								{
									EnqueueField(definition, index, first, count, isHeader, depth);
								}
								if(definition.Fields [index].Size != 0)
								{
									definition.SubProtocols [index].FixedLength = definition.Fields [index].Size;
								}
								DecodeFields(definition.SubProtocols [index], enqueue, depth, pass);
							}
							break;
						case 11 :
							if(definition.SubProtocols [index] != null)
							{
								definition.SubProtocols [index].ShortSize = definition.ShortSize;
								definition.SubProtocols [index].LongSize = definition.LongSize;
								definition.SubProtocols [index].Parent = definition;
								definition.SubProtocols [index].Name = definition.Fields [index].FieldName;
								if(definition.Fields [index].Size != 0)
								{
									definition.SubProtocols [index].FixedLength = definition.Fields [index].Size;
								}
								if(enqueue)
								{
									EnqueueField(definition, index, first, count, isHeader, depth);
									DecodeSubProtocol(definition, index, definition.SubProtocols [index], enqueue, depth);
								}
							}
							break;
						default :
							return;
						
					}
					StoreFieldValue(ref definition, index, (int) num, count, pass);
				}
			}
		}
		public void DecodeSubProtocol(ProtocolDefinition definition, int index, ProtocolDefinition subProtocol, bool enqueue, int depth)
		{
			subProtocol.Loaded = false;
			bool flag = false;
			currentDefinition = subProtocol;
			if(subProtocol.Name.Length != 0)
			{
				subProtocol.DataStart = ReadOffset;
				if(subProtocol.FixedLength == 0)
				{
					subProtocol.EndOffset = (int) Record.Info.Length - 1;
				}
				else
				{
					subProtocol.EndOffset = ReadOffset + subProtocol.FixedLength - 1;
				}
				if(subProtocol.EndOffset > LastRecordIndex)
				{
					subProtocol.EndOffset = LastRecordIndex;
				}
				for(int num = 0; num < 30; num++)
				{
					currentField = num;
					if(subProtocol.Fields [num].FieldName.Length == 0)
					{
						break;
					}
					if(subProtocol.Fields [num].Present || subProtocol.Fields [num].Action == 1)
					{
						flag = true;
						subProtocol.Fields [num].Action = 0;
						subProtocol.Fields [num].Present = false;
					}
					if(subProtocol.Fields [num].Action == 3)
					{
						subProtocol.Fields [num].Action = 0;
					}
					DecodeField(subProtocol, ref num, enqueue, depth, 0);
					if(num != 30)
					{
						if(flag)
						{							
							string key = definition.Fields [index].FieldName + definition.SubProtocols [index].Fields [num].Values [0].ToString();
							if(protocolLinks.ContainsKey(key))
							{
								definition.Fields [index + 1].FieldName = ((ProtocolReference) protocolLinks [key]).Name;
								definition.Fields [index + 1].FieldType = 11;
								definition.Fields [index + 1].Count = 1;
								definition.Repeats [index + 1] = 1;
								unknownName.Length = 0;
								unknownName.Append(definition.Fields [index + 1].FieldName);
								unknownName.Append("main");
								definition.SubProtocols [index + 1] = new ProtocolDefinition();
								definition.SubProtocols [index + 1].Load(definition.Fields [index + 1].FieldName, unknownName.ToString());
							}
						}
					}
				}
			}
		}
		private void LinkSubProtocol(ProtocolDefinition definition, int index)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for(int num = 0; num < 30; num++)
			{
				if(definition.SubProtocols [index].Fields [num].FieldName.Length == 0)
				{
					break;
				}
				if(definition.SubProtocols [index].Fields [num].Present || definition.SubProtocols [index].Fields [num].Action == 1)
				{
					definition.SubProtocols [index].Fields [num].Action = 0;
					definition.SubProtocols [index].Fields [num].Present = false;
					string key = definition.Fields [index].FieldName + definition.SubProtocols [index].Fields [num].Values [0].ToString();
					if(protocolLinks.ContainsKey(key))
					{
						definition.Fields [index + 1].FieldName = ((ProtocolReference) protocolLinks [key]).Name;
						definition.Fields [index + 1].FieldType = 11;
						definition.Fields [index + 1].Count = 1;
						definition.Repeats [index + 1] = 1;
						stringBuilder.Length = 0;
						stringBuilder.Append(definition.Fields [index + 1].FieldName);
						stringBuilder.Append("main");
						definition.SubProtocols [index + 1] = new ProtocolDefinition();
						definition.SubProtocols [index + 1].Load(definition.Fields [index + 1].FieldName, stringBuilder.ToString());
					}
				}
				if(definition.SubProtocols [index].Fields [num].Action == 3)
				{
					definition.SubProtocols [index].Fields [num].Action = 0;
				}
			}
		}
		private void DecodeRepeated(ProtocolDefinition definition, ref int index, int level, int depth, int end, bool enqueue, int pass)
		{
			int num = 0;
			bool flag = false;
			fallbackDefinition = null;
			if(ReadOffset > end)
			{
				index = 30;
			}
			else
			{
				if(depth == 0)
				{
					repeatOwner = definition.Name;
				}
				do
				{
					int num3 = ReadOffset;
					bool found = false;
					for(int i = index; i < 30; i++)
					{
						if(definition.Fields [i].FieldName.Length == 0)
						{
							break;
						}
						if(definition.Fields [i].Mode == 5)
						{
							fallbackDefinition = definition;
							fallbackIndex = i;
						}
						else
						{
							if(i == 29 && definition.Fields [i].FieldType == 4 && definition.Fields [i].Mode == 8)
							{
								num = 0;
								DecodeRepeated(definition.SubProtocols [i], ref num, level, 1 + depth, end, enqueue, pass);
							}
							else
							{
								if(definition.Fields [i].FieldType != 4)
								{
									flag = TestField(ref definition, i, 1, 'F', enqueue, pass);
								}
								else
								{
									if(definition.Fields [i].SecondaryLength > 0)
									{
										flag = TestField(ref definition.SubProtocols [i], definition.Fields [i].Terminator, definition.Fields [i].SecondaryLength, 'R', enqueue, pass);
									}
									else
									{
										long num4 = long.Parse(definition.Fields [i].LowText);
										if(num4 == RecordData [ReadOffset])
										{
											flag = true;
										}
										else
										{
											flag = false;
										}
									}
								}
								if(flag)
								{
									if(definition.Fields [i].Count == 0)
									{
										definition.Fields [i].Count = 1;
									}
									ReadFieldValues(definition, i, 0, definition.Fields [i].Count, enqueue, true, depth, pass);
									if(definition.Fields [i].FieldType != 4 && enqueue)
									{
										EnqueueField(definition, i, 0, definition.Fields [i].Count, true, depth);
									}
									found = true;
									break;
								}
							}
						}
					}
					if(!found)
					{
						if(depth == 0 & fallbackDefinition != null)
						{
							if(fallbackDefinition.Fields [fallbackIndex].Count == 0)
							{
								fallbackDefinition.Fields [fallbackIndex].Count = 1;
							}
							ReadFieldValues(fallbackDefinition, fallbackIndex, 0, fallbackDefinition.Fields [fallbackIndex].Count, enqueue, true, depth, pass);
							if(fallbackDefinition.Fields [fallbackIndex].FieldType != 4 && enqueue)
							{
								EnqueueField(fallbackDefinition, fallbackIndex, 0, fallbackDefinition.Fields [fallbackIndex].Count, true, depth);
							}
						}
						if(num3 == ReadOffset)
						{
							break;
						}
					}
				} while(depth == 0 & ReadOffset <= end);
				index = 30;
			}
		}
		private bool TestField(ref ProtocolDefinition definition, int fieldIndex, int count, char mode, bool enqueue, int pass)
		{
			bool result;
			if(definition.Fields [fieldIndex].Count == 0)
			{
				definition.Fields [fieldIndex].Count = 1;
			}
			definition.EndOffset = (int) Record.Info.Length;
			bool flag2;
			int num = ValueStart;
			int num2 = ReadOffset;
			if(mode == 'R')
			{
				for(int i = 0; i < fieldIndex; i++)
				{
					ReadFieldValues(definition, i, 0, definition.Fields [i].Count, false, true, 0, pass);
				}
				for(int j = fieldIndex; j < fieldIndex + count; j++)
				{
					if(definition.Fields [j].FieldName == "")
					{
						result = false;
						return result;
					}
					ReadFieldValues(definition, j, 0, definition.Fields [j].Count, false, true, 0, pass);
					flag2 = CompareValue(ref definition, j);
					if(!flag2)
					{						
						ValueStart = num;
						ReadOffset = num2;
						result = false;
						return result;
					}
				}
				ValueStart = num;
				ReadOffset = num2;
				result = true;
			}
			else
			{
				ReadFieldValues(definition, fieldIndex, 0, definition.Fields [fieldIndex].Count, false, true, 0, pass);
				ValueStart = num;
				ReadOffset = num2;
				result = CompareValue(ref definition, fieldIndex);
			}
			return result;
		}
		private bool CompareValue(ref ProtocolDefinition definition, int fieldIndex)
		{
			bool result;
			if(definition.Fields [fieldIndex].LowText.Length <= 0)
			{
				result = true;
			}
			else
			{
				int num;
				int num2;
				if(definition.Fields [fieldIndex].FieldType == 0)
				{
					num = int.Parse(definition.Fields [fieldIndex].LowText);
					if(definition.Fields [fieldIndex].HighText.Length > 0)
					{
						num2 = int.Parse(definition.Fields [fieldIndex].HighText);
					}
					else
					{
						num2 = 0;
					}
					if(definition.Fields [fieldIndex].Comparison == 0)
					{
						if(num == (int) definition.Fields [fieldIndex].Values [0])
						{
							result = true;
							return result;
						}
						if(num2 != 0 && num2 == (int) definition.Fields [fieldIndex].Values [0])
						{
							result = true;
							return result;
						}
					}
					else
					{
						if(definition.Fields [fieldIndex].Comparison == 1)
						{
							if((int) definition.Fields [fieldIndex].Values [0] < num)
							{
								result = true;
								return result;
							}
							if(num2 != 0 && (int) definition.Fields [fieldIndex].Values [0] < num2)
							{
								result = true;
								return result;
							}
						}
						else
						{
							if(definition.Fields [fieldIndex].Comparison == 2)
							{
								if((int) definition.Fields [fieldIndex].Values [0] > num)
								{
									result = true;
									return result;
								}
								if(num2 != 0 && (int) definition.Fields [fieldIndex].Values [0] > num2)
								{
									result = true;
									return result;
								}
							}
						}
					}
					result = false;
					return result;
				}
				if(definition.Fields [fieldIndex].FieldType == 1)
				{
					num = int.Parse(definition.Fields [fieldIndex].LowText);
					bool flag13 = definition.Fields [fieldIndex].HighText.Length > 0;
					if(flag13)
					{
						num2 = int.Parse(definition.Fields [fieldIndex].HighText);
					}
					else
					{
						num2 = 0;
					}
					if(num == definition.Fields [fieldIndex].SignedValues [0])
					{
						result = true;
						return result;
					}
					if(flag13 && num2 == definition.Fields [fieldIndex].SignedValues [0])
					{
						result = true;
						return result;
					}
					result = false;
					return result;
				}
				else
				{
					if(definition.Fields [fieldIndex].FieldType == 3 || definition.Fields [fieldIndex].FieldType == 4)
					{
						result = false;
						return result;
					}
					if(definition.Fields [fieldIndex].LowText == definition.Fields [fieldIndex].Texts [0].ToString())
					{
						result = true;
						return result;
					}
					if(definition.Fields [fieldIndex].HighText == definition.Fields [fieldIndex].Texts [0].ToString())
					{						
						result = true;
						return result;
					}
				}
				result = false;
			}
			return result;
		}
		private void ReadDomainName(ref ProtocolDefinition definition, int index, ref int position, ref int count)
		{
			bool flag = false;
			int nameStart = position;
			while(!flag)
			{
				if(position < 0 || position >= RecordData.Length)
				{
					break;
				}
				int num = RecordData [position];
				if(num == 0)
				{
					position++;
					break;
				}
				if((num & 192) == 192)
				{
					if(position + 1 >= RecordData.Length)
					{
						position = RecordData.Length;
						break;
					}
					int num2 = recordStart;
					int num3 = ((RecordData [position] & 63) << 8) + RecordData [position + 1];
					position += 2;
					num2 += num3;
					// compression pointers refer to a name that starts earlier in the record
					if(num2 < nameStart)
					{
						ReadDomainName(ref definition, index, ref num2, ref count);
					}
					break;
				}
				position++;
				if(position + num > RecordData.Length)
				{
					position = RecordData.Length;
					break;
				}
				EnsureCapacity(definition, index, count, count + 1, 8);
				definition.Fields [index].Texts [count].Length = 0;
				definition.Fields [index].Texts [count].Append(ByteStrings.ReadText(RecordData, position, num));
				position += num;
				count++;
			}
		}
		private void AddHeaderRecords()
		{
			DateTime dateTime = BaseTime.AddSeconds(Record.Info.Seconds + this.TimeZoneOffset * 60.0 * 60.0);
			DecodedRecord record;
			record = default(DecodedRecord);
			record.Values = new string[1];
			record.Protocol = "Header";
			record.Owner = "Headermain";
			record.Definition = new FieldDefinition();
			record.ValueEnd = 0;
			record.ValueStart = 0;
			record.ValueCount = 1;
			record.Definition.FieldName = "Date/Time";
			record.Definition.FieldType = 0;
			record.Values [0] = dateTime.ToString("yyyy:MM:dd:HH:mm:ss." + Record.Info.Fraction.ToString("000000"));
			Records.Enqueue(record);
			record = default(DecodedRecord);
			record.Values = new string[1];
			record.Protocol = "Header";
			record.Owner = "Headermain";
			record.Definition = new FieldDefinition();
			record.ValueEnd = 0;
			record.ValueStart = 0;
			record.ValueCount = 1;
			record.Definition.FieldName = "Length";
			record.Definition.FieldType = 0;
			record.Values [0] = Record.Info.Length.ToString();
			Records.Enqueue(record);
		}
		private void EnqueueField(ProtocolDefinition definition, int index, int first, int count, bool isHeader, int depth)
		{
			DecodedRecord record = default(DecodedRecord);
			record.Values = new string[count];
			record.IsHeader = isHeader;
			record.Index = index;
			record.FieldName = definition.Fields [index].FieldName;
			if(definition.Fields [index].Mode == 1 && depth > 0)
			{
				record.Owner = repeatOwner;
			}
			else
			{
				record.Owner = definition.Name;
			}
			record.Definition = definition.Fields [index];
			record.ValueEnd = ReadOffset - 1;
			if(record.ValueEnd > LastRecordIndex)
			{
				record.ValueEnd = LastRecordIndex;
			}
			record.ValueStart = ValueStart;
			record.Protocol = Protocols [ActiveFields].Name;
			record.FirstValue = first;
			record.Kind = definition.Fields [index].MatchValue;
			record.Matched = definition.Fields [index].Matched;
			if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11)
			{
				record.ValueCount = count;
				for(int i = first; i < count; i++)
				{
					if(definition.Fields [index].Display == 0 && definition.Fields [index].FieldType == 0)
					{
						record.Values [i] = definition.Fields [index].Values [i].ToString();
					}
					else if(definition.Fields [index].Display == 0 && definition.Fields [index].FieldType == 1)
					{
						record.Values [i] = definition.Fields [index].SignedValues [i].ToString();
					}
					else if(definition.Fields [index].Display == 1 && definition.Fields [index].FieldType == 0)
					{
						record.Values [i] = "0X" + definition.Fields [index].Values [i].ToString("X2");
					}
					else if(definition.Fields [index].Display == 1 && definition.Fields [index].FieldType == 1)
					{
						record.Values [i] = "0X" + definition.Fields [index].SignedValues [i].ToString("X2");
					}
					else
					{
						record.Values [i] = definition.Fields [index].Texts [i].ToString();
					}
				}
				if(record.Definition.CipherMode == 1)
				{
					StringBuilder stringBuilder = new StringBuilder();
					string text = definition.Fields [index].Texts [0].ToString();
					int num;
					for(num = 0; num < text.Length; num += 2)
					{
						char value = (char) (((text [num] & 15) - 1 << 4) + ((text [num + 1] & 15) - 1));
						stringBuilder.Append(value);
					}
					record.Values [0] = record.Values [0] + " = " + stringBuilder.ToString();
				}
			}
			else
			{
				record.ValueCount = 0;
			}
			Records.Enqueue(record);
		}
		public void BuildTree(ref TreeView tree)
		{
			Stack stack = new Stack();
			StateNode childNode = new StateNode(1);
			StateNode rootNode = new StateNode(4);
			StateNode currentNode = new StateNode(4);
			StateNode leafNode;
			string text = "";
			int num = 0;
			tree.Nodes.Clear();
			foreach(DecodedRecord record in Records)
			{
				if(text == "")
				{
					rootNode = new StateNode(4);
					rootNode.Text = record.Protocol + "{" + record.ValueStart.ToString();
					rootNode.Key = record.Protocol + "main";
					rootNode.Counts [0] = 0;
					currentNode = rootNode;
					stack.Push(rootNode);
					tree.Nodes.Add(currentNode);
					text = record.Protocol;
				}
				else if(record.Protocol != text)
				{
					if(text != "Header")
					{
						while(record.Owner != currentNode.Key)
						{
							if(stack.Count == 0)
							{
								break;
							}
							currentNode = (StateNode) stack.Peek();
							if(record.Owner != currentNode.Key)
							{
								currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
								currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
								stack.Pop();
							}
						}
					}
					else
					{
						rootNode.Counts [1] = 0;
						rootNode.Text = rootNode.Text + "," + 0.ToString() + "}";
					}
					stack.Clear();
					rootNode = new StateNode(4);
					rootNode.Text = record.Protocol + "{" + record.ValueStart.ToString();
					rootNode.Key = record.Protocol + "main";
					rootNode.Counts [0] = record.ValueStart;
					currentNode = rootNode;
					stack.Push(rootNode);
					tree.Nodes.Add(currentNode);
					text = record.Protocol;
				}
				if(record.Definition.FieldType == 4 || record.Definition.FieldType == 11)
				{
					while(record.Owner != currentNode.Key)
					{
						if(stack.Count == 0)
						{
							break;
						}
						currentNode = (StateNode) stack.Peek();
						if(record.Owner != currentNode.Key)
						{
							currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
							currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
							stack.Pop();
						}
					}
					childNode = new StateNode(4);
					childNode.Text = record.Definition.FieldName + "{" + record.ValueStart.ToString();
					childNode.Key = record.FieldName;
					childNode.Counts [0] = record.ValueStart;
					childNode.Visited = record.IsHeader;
					currentNode.Nodes.Add(childNode);
					currentNode = childNode;
					stack.Push(childNode);
					continue;
				}
				while(record.Owner != currentNode.Key)
				{
					if(stack.Count == 0)
					{
						break;
					}
					currentNode = (StateNode) stack.Peek();
					if(record.Owner != currentNode.Key)
					{
						currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
						currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
						stack.Pop();
					}
				}
				leafNode = new StateNode(4);
				leafNode.Counts [0] = record.ValueStart;
				leafNode.Counts [1] = 1 + record.ValueEnd - record.ValueStart;
				if(record.Definition.BitLength > 0)
				{
					leafNode.Counts [1] = record.Definition.Size * record.Definition.Count;
				}
				leafNode.Text = record.Definition.FieldName + " " + ByteStrings.ReadText(record.Definition.Description);
				leafNode.Text += ": ";
				if(record.Values.Length > 0)
				{
					leafNode.Text += record.Values [0];
				}
				for(int i = record.FirstValue + 1; i < record.ValueCount; i++)
				{
					leafNode.Text = leafNode.Text + "." + record.Values [i];
				}
				currentNode.Nodes.Add(leafNode);
				num = record.ValueEnd;
			}
			int count = stack.Count;
			for(int j = 0; j < count; j++)
			{
				currentNode = (StateNode) stack.Pop();
				currentNode.Counts [1] = 1 + num - currentNode.Counts [0];
				currentNode.Text = currentNode.Text + "," + num.ToString() + "}";
			}
			if(Record.Info.Length != 1 + num)
			{
				leafNode = new StateNode(4);
				leafNode.Counts [0] = num + 1;
				leafNode.Counts [1] = (int) (Record.Info.Length - num);
				if(Record.Info.Length > 60U)
				{
					leafNode.Text = "Data:";
				}
				else
				{
					leafNode.Text = "Padding";
				}
				tree.Nodes.Add(leafNode);
			}
		}
		public void DecodeFields(ProtocolDefinition definition, bool enqueue, int depth, int pass)
		{
			definition.Loaded = false;
			currentDefinition = definition;
			if(definition.Name.Length != 0)
			{
				definition.DataStart = ReadOffset;
				if(definition.FixedLength == 0)
				{
					definition.EndOffset = (int) Record.Info.Length - 1;
				}
				else
				{
					definition.EndOffset = ReadOffset + definition.FixedLength - 1;
				}
				if(definition.EndOffset > LastRecordIndex)
				{
					definition.EndOffset = LastRecordIndex;
				}
				for(int num = 0; num < 30; num++)
				{
					currentField = num;
					if(definition.Fields [num].FieldName.Length == 0)
					{
						break;
					}
					DecodeField(definition, ref num, enqueue, depth, pass);
				}
			}
		}
		private int FindSummaryEntry(string name)
		{
			for (int i = 0 ; i < summaryCount; ++i)
			{
				if(name == summaryEntries [i].Name)
				{
					return i;
				}
			}
			return -1;
		}
		public void DecodeProtocol(ProtocolEntry entry, bool enqueue)
		{
			recordStart = ReadOffset;
			DecodeFields(entry.Definition, enqueue, 0, 0);
		}

		public struct FieldIndex
		{
			public int Used;
			public Condition[] Entries;
			public FieldIndex(int x)
			{
				Used = 0;
				Entries = new Condition[16];
			}
		}
		public struct Condition
		{
			public int Kind;
			public byte[] KeyBytes;
			public byte[] ValueBytes;
			public int StartIndex;
			public int[] Path;
			public int TermCount;
			public string MinText;
			public string MaxText;
			public int[] MinValues;
			public int[] MaxValues;
			public uint[] MinLimits;
			public uint[] MaxLimits;
			public bool Negated;
			public bool IsRange;
			public Condition(int x)
			{
				Kind = 0;
				KeyBytes = new byte[14];
				ValueBytes = new byte[20];
				StartIndex = 0;
				Path = new int[10];
				TermCount = 0;
				MinText = "";
				MaxText = "";
				MinValues = new int[16];
				MaxValues = new int[16];
				MinLimits = new uint[16];
				MaxLimits = new uint[16];
				Negated = false;
				IsRange = false;
			}
		}
		public struct RecordBuffer
		{
			public RecordInfo Info;
			public byte[] Header;
			public FieldValue[] Fields;
			public RecordBuffer(int x)
			{
				Info = default(RecordInfo);
				Header = new byte[16];
				Fields = new FieldValue[FieldCount];
			}
		}
		public struct FieldValue
		{
			public ushort Value;
			public string Name;
			public byte Size;
			public ushort[] Parts;
			public ushort[] Extras;
			public bool IsHex;
			public byte Separator;
			public StringBuilder ValueText;
			public StringBuilder HexText;
			public int Position;
			public void Reset(int x)
			{
				Value = 0;
				Name = "";
				Size = 0;
				Separator = 32;
				Parts = new ushort[8];
				Extras = new ushort[8];
				ValueText = new StringBuilder();
				HexText = new StringBuilder();
				Position = 0;
			}
		}
		public struct RecordCounters
		{
			public int Selected;
			public int Read;
			public int Begin;
			public int Offset; 
			public int Origin;

			public RecordCounters(int start)
			{
				Selected = start;
				this.Begin = start;
				this.Origin = start;
				Read = start;
				this.Offset = start;
			}
		}
		public struct ProtocolRule
		{
			public int LastField;
			public FieldSnapshot[] Fields;
			public int Depth;
			public IntSequence Children;
			public char PrimaryKind;
			public char SecondaryKind;
			public ProtocolRule(int x)
			{
				Children = null;
				Depth = 0;
				LastField = 0;
				PrimaryKind = ' ';
				SecondaryKind = ' ';
				Fields = new FieldSnapshot[FieldCount];
				for(int i = 0; i < FieldCount; i++)
				{
					Fields[i] = default(FieldSnapshot);
				}
			}
		}
		public struct ProtocolReference
		{
			public int Index;
			public string Name;
			public ProtocolReference(int x)
			{
				Index = 0;
				Name = "";
			}
		}
		public class FieldDefinition
		{
			public byte Flags;
			public bool Present;
			private byte[] buffer;
			public int FieldType;
			public int SubType;
			public int Mode;
			public int Action;
			public string FieldName;
			public byte[] Description;
			public byte Comparison;
			public byte Alignment;
			public int Size;
			public int Count;
			public string Separator;
			public byte Repeat;
			public byte Terminator;
			public int SecondaryLength;
			public int StartIndex;
			public int EndIndex;
			public int BitOffset;
			public int BitLength;
			public int Reserved;
			public byte[] Extension;
			public byte Display;
			public string LowText;
			public string HighText;
			public byte Encoding;
			public ulong[] Values;
			public long[] SignedValues;
			public StringBuilder[] Texts;
			public bool Repeating;

			public FieldDefinition()
			{
				Flags = 0;
				Present = false;
				buffer = new byte[128];
				FieldName = "";
				Description = new byte[35];
				Extension = new byte[20];
				Terminator = 0;
				SecondaryLength = 0;
				Separator = ".";
				FieldType = 0;
				SubType = 0;
				Mode = 0;
				Action = 0;
				Comparison = 0;
				Alignment = 0;
				Size = 0;
				Count = 0;
				Repeat = 0;
				StartIndex = 0;
				EndIndex = 0;
				BitOffset = 0;
				BitLength = 0;
				Reserved = 0;
				Values = new ulong[8];
				SignedValues = new long[8];
				Texts = new StringBuilder[8];
				for(int i = 0; i < 8; i++)
				{
					Texts[i] = new StringBuilder();
				}
				Display = 0;
				LowText = "";
				HighText = "";
				Encoding = 77;
				Repeating = false;
				MatchValue = 0;
				Matched = false;
				Format = 0;
				CipherMode = 0;
			}
			public bool Enabled = true;
			public bool Visible = true;
			public byte MatchValue = 0;
			public bool Matched = false;
			public byte Format = 0;
			public byte CipherMode = 0;
			private byte[] nameBuffer = new byte[20];
			public void Reset()
			{
				Present = false;
				FieldName = "";
				Description[0] = 0;
				Extension[0] = 0;
				Separator = ".";
				Size = 0;
				FieldType = 0;
				SubType = 0;
				Mode = 0;
				Action = 0;
				Comparison = 0;
				Alignment = 0;
				Count = 0;
				Repeat = 0;
				StartIndex = 0;
				EndIndex = 0;
				BitOffset = 0;
				BitLength = 0;
				Reserved = 0;
				Terminator = 0;
				SecondaryLength = 0;
				Display = 0;
				LowText = "";
				HighText = "";
				Encoding = 77;
				Values = new ulong[8];
				SignedValues = new long[8];
				Format = 0;
				CipherMode = 0;
				for(int i = 0; i < 8; i++)
				{
					Texts[i].Length = 0;
				}
			}

			public void SaveToBuffer()
			{
				if(this.FieldName.Length != 0)
				{
					if(this.Separator.Length == 0)
					{
						this.Separator = " ";
					}
					this.buffer[0] = (byte)(this.FieldType & 255);
					this.buffer[1] = (byte)(this.SubType & 255);
					for(int i = 0; i < 20; i++)
					{
						if(this.FieldName.Length > i)
						{
							this.buffer[2 + i] = (byte)this.FieldName[i];
						}
						else
						{
							this.buffer[2 + i] = 0;
						}
					}
					this.Description.CopyTo(this.buffer, 22);
					this.buffer[57] = this.Comparison;
					this.buffer[58] = this.Alignment;
					this.buffer[59] = (byte)(this.Size >> 8 & 255);
					this.buffer[60] = (byte)(this.Size & 255);
					this.buffer[61] = (byte)(this.Count >> 8 & 255);
					this.buffer[62] = (byte)(this.Count & 255);
					this.buffer[63] = (byte)this.Separator[0];
					this.buffer[64] = (byte)(this.StartIndex >> 8 & 255);
					this.buffer[65] = (byte)(this.StartIndex & 255);
					this.buffer[66] = (byte)(this.EndIndex >> 8 & 255);
					this.buffer[67] = (byte)(this.EndIndex & 255);
					this.buffer[68] = (byte)this.BitOffset;
					this.buffer[69] = (byte)this.BitLength;
					this.buffer[70] = (byte)(this.Reserved >> 24 & 255);
					this.buffer[71] = (byte)(this.Reserved >> 16 & 255);
					this.buffer[72] = (byte)(this.Reserved >> 8 & 255);
					this.buffer[73] = (byte)(this.Reserved & 255);
					this.Extension.CopyTo(this.buffer, 74);
					this.buffer[94] = this.Display;
					if(this.Present)
					{
						this.Flags = (byte)(this.Flags | 1);
					}
					else
					{
						this.Flags = (byte)(this.Flags & 254);
					}
					this.buffer[95] = this.Flags;
					this.buffer[96] = this.Repeat;
					this.buffer[97] = this.Terminator;
					this.buffer[98] = (byte)this.Mode;
					this.buffer[99] = (byte)this.Action;
					this.buffer[SecondaryLengthOffset] = (byte)this.SecondaryLength;
					for(int i = 0; i < 10; i++)
					{
						if(this.LowText.Length > i)
						{
							this.buffer[101 + i] = (byte)this.LowText[i];
						}
						else
						{
							this.buffer[101 + i] = 0;
						}
						if(this.HighText.Length > i)
						{
							this.buffer[111 + i] = (byte)this.HighText[i];
						}
						else
						{
							this.buffer[111 + i] = 0;
						}
					}
					this.buffer[121] = this.Encoding;
					if(this.Repeating)
					{
						this.buffer[122] = 1;
					}
					else
					{
						this.buffer[122] = 0;
					}
					this.buffer[123] = this.Format;
					this.buffer[124] = this.CipherMode;
				}
			}
			public void WriteDefinition(int index)
			{
				if(this.FieldName.Length != 0)
				{
					if(index != 0)
					{
						int num = index * 128;
						PacketDecoder.fieldsMemory.Seek(num, SeekOrigin.Begin);
						PacketDecoder.fieldsMemory.Write(this.buffer, 0, 128);
					}
				}
			}
			public void ReadDefinition(int index)
			{
				PacketDecoder.fieldsMemory.Seek(index << 7, SeekOrigin.Begin);
				this.FieldType = PacketDecoder.fieldsMemory.ReadByte();
				this.SubType = PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 20);
				FieldName = PacketDecoder.ByteStrings.ReadText(nameBuffer);
				PacketDecoder.fieldsMemory.Read(this.Description, 0, 35);
				this.Comparison = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Alignment = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Size = PacketDecoder.fieldsMemory.ReadByte();
				this.Size = (this.Size << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Count = PacketDecoder.fieldsMemory.ReadByte();
				this.Count = (this.Count << 8) + PacketDecoder.fieldsMemory.ReadByte();
				int num = PacketDecoder.fieldsMemory.ReadByte();
				if(num != 0)
				{
					this.Separator = ((char)num).ToString();
				}
				else
				{
					this.Separator = ".";
				}
				this.StartIndex = PacketDecoder.fieldsMemory.ReadByte();
				this.StartIndex = (this.StartIndex << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.EndIndex = PacketDecoder.fieldsMemory.ReadByte();
				this.EndIndex = (this.EndIndex << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.BitOffset = PacketDecoder.fieldsMemory.ReadByte();
				this.BitLength = PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(this.Extension, 0, 20);
				this.Display = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Flags = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Repeat = (byte)PacketDecoder.fieldsMemory.ReadByte();
				if((this.Flags & 1) == 1)
				{
					this.Present = true;
				}
				else
				{
					this.Present = false;
				}
				this.Terminator = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Mode = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Action = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.SecondaryLength = (byte)PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 10);
				this.LowText = PacketDecoder.ByteStrings.ReadText(nameBuffer, 0, 10);
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 10);
				this.HighText = PacketDecoder.ByteStrings.ReadText(nameBuffer, 0, 10);
				this.Encoding = (byte)PacketDecoder.fieldsMemory.ReadByte();
				if(this.Encoding == 0)
				{
					this.Encoding = 77;
				}
				int num2 = PacketDecoder.fieldsMemory.ReadByte();
				if(num2 == 1)
				{
					this.Repeating = true;
				}
				else
				{
					this.Repeating = false;
				}
				this.Format = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.CipherMode = (byte)PacketDecoder.fieldsMemory.ReadByte();
			}
			private string ReadCoding(int block, int reserved)
			{
				string[] array = new string[32];
				FileStream fileStream = new FileStream("codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				int num = block * 1024;
				fileStream.Seek(num, SeekOrigin.Begin);
				for(int i = 0; i < 32; i++)
				{
					array[i] = binaryReader.ReadString();
				}
				fileStream.Close();
				return array[reserved];
			}
		}
		public class ProtocolDefinition
		{
			private int slot;
			private byte[] buffer;
			public string Name;
			public byte[] Trailer;
			public int[] FieldOffsets;
			public FieldDefinition[] Fields;
			public bool Loaded;
			public ProtocolDefinition[] SubProtocols;
			public int[] Marks;
			public int[] Repeats;
			public int[] Matches;
			public ProtocolDefinition Parent;
			public int ByteLimit = 0;
			public int FixedLength = 0;
			public int DataStart;
			public int SubLength;
			public int ScanLength = 0;
			public int EndOffset = 0; // end of interpretation position
			public int ShortSize = 6;
			public int LongSize = 4;
			public int Level;
			public int Depth;
			public int Marker;
			public bool Flagged = false;
			public bool Reversed = false;
			private StringBuilder keyBuilder = new StringBuilder();
			private byte[] nameBuffer = new byte[40];
			public ProtocolDefinition()
			{
				Level = 0;
				Depth = 0;
				Marker = 0;
				Repeats = new int[30];
				Matches = new int[30];
				ByteLimit = 0;
				slot = 0;
				FixedLength = 0;
				ScanLength = 0;
				buffer = new byte[256];
				FieldOffsets = new int[30];
				Fields = new FieldDefinition[30];
				SubProtocols = new ProtocolDefinition[30];
				Marks = new int[30];
				Name = "";
				Trailer = new byte[25];
				Loaded = false;
				ShortSize = 6;
				LongSize = 4;
				for(int i = 0; i < 30; i++)
				{
					Fields[i] = new FieldDefinition();
					Repeats[i] = 1;
					Matches[i] = 1;
				}
			}
			public void ClearState()
			{
				ByteLimit = 0;
				Name = "";
				Trailer[0] = 0;
				Loaded = false;
				ShortSize = 6;
				LongSize = 4;
				for(int i = 0; i < 30; i++)
				{
					if(FieldOffsets[i] == 0)
					{
						break;
					}
					FieldOffsets[i] = 0;
					Repeats[i] = 1;
					Matches[i] = 1;
					Fields[i].Reset();
				}
			}
			public void FillHeader()
			{
				if(this.Name.Length != 0)
				{
					for(int i = 0; i < 40; i++)
					{
						if(this.Name.Length > i)
						{
							this.buffer[i] = (byte)this.Name[i];
						}
						else
						{
							this.buffer[i] = 0;
						}
					}
					this.Trailer.CopyTo(this.buffer, 40);
					int num = 0;
					for(int i = 0; i < 30; i++)
					{
						this.buffer[65 + num] = (byte)(this.FieldOffsets[i] >> 24 & 255);
						this.buffer[66 + num] = (byte)(this.FieldOffsets[i] >> 16 & 255);
						this.buffer[67 + num] = (byte)(this.FieldOffsets[i] >> 8 & 255);
						this.buffer[68 + num] = (byte)(this.FieldOffsets[i] & 255);
						num += 4;
					}
				}
			}
			public void SaveDefinition()
			{
				this.FillHeader();
				this.SaveToDatabase();
				for(int i = 0; i < 30; i++)
				{
					if(Fields[i].FieldName.Length == 0)
					{
						break;
					}
					this.Fields[i].SaveToBuffer();
					this.Fields[i].WriteDefinition(this.FieldOffsets[i]);
					if(this.Fields[i].FieldType == 4)
					{
						this.SubProtocols[i].SaveDefinition();
					}
				}
			}
			public void SaveToDatabase()
			{
				if(this.Name.Length != 0)
				{
					this.slot = PacketDecoder.SlotLocator.ComputeSlot(this.Name);
					if(this.slot != 0)
					{
						int num = this.slot << 8;
						PacketDecoder.recordsMemory.Seek(num, SeekOrigin.Begin);
						byte[] array = new byte[40];
						bool flag3 = false;
						bool flag4 = false;
						while(!flag3)
						{
							PacketDecoder.recordsMemory.Read(array, 0, 40);
							PacketDecoder.recordsMemory.Seek(-40L, SeekOrigin.Current);
							if(array[0] == 0)
							{
								flag3 = true;
							}
							else
							{
								flag4 = true;
								for(int i = 0; i < 40; i++)
								{
									if(array[i] != this.buffer[i])
									{
										flag4 = false;
									}
								}
								if(flag4)
								{
									flag3 = true;
								}
								else
								{
									PacketDecoder.recordsMemory.Seek(256L, SeekOrigin.Current);
								}
							}
						}
						PacketDecoder.recordsMemory.Write(this.buffer, 0, 256);
					}
				}
			}
			public void Load(string protocolName, string recordKey)
			{
				if(recordKey.Length != 0)
				{
					this.slot = PacketDecoder.SlotLocator.ComputeSlot(recordKey);
					int num = this.slot << 8;
					bool flag2 = false;
					bool flag3 = false;
					bool flag4 = false;
					PacketDecoder.recordsMemory.Seek(num, SeekOrigin.Begin);
					while(!flag2)
					{
						PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
						string text = PacketDecoder.ByteStrings.ReadText(this.nameBuffer);
						PacketDecoder.recordsMemory.Seek(-40L, SeekOrigin.Current);
						if(text.Length > 0)
						{
							flag4 = true;
							if(text != recordKey)
							{
								flag4 = false;
							}
							if(flag4)
							{
								flag2 = true;
							}
							else
							{
								PacketDecoder.recordsMemory.Seek(256L, SeekOrigin.Current);
							}
						}
						else
						{
							flag2 = true;
							flag3 = true;
						}
					}
					if(!flag3)
					{
						PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
						this.Name = PacketDecoder.ByteStrings.ReadText(this.nameBuffer);
						PacketDecoder.recordsMemory.Read(this.Trailer, 0, 25);
						for(int i = 0; i < 30; i++)
						{
							this.FieldOffsets[i] = (PacketDecoder.recordsMemory.ReadByte() << 24) + (PacketDecoder.recordsMemory.ReadByte() << 16) + (PacketDecoder.recordsMemory.ReadByte() << 8) + PacketDecoder.recordsMemory.ReadByte();
						}
						for(int i = 0; i < 30; i++)
						{
							if(this.FieldOffsets[i] == 0)
							{
								break;
							}
							this.Fields[i].ReadDefinition(this.FieldOffsets[i]);
							if(this.Fields[i].FieldType == 4)
							{
								this.keyBuilder.Length = 0;
								this.keyBuilder.Append(protocolName);
								this.keyBuilder.Append(this.Fields[i].FieldName);
								this.SubProtocols[i] = new PacketDecoder.ProtocolDefinition();
								this.SubProtocols[i].Load(protocolName, this.keyBuilder.ToString());
							}
							if(this.Fields[i].FieldType == 11)
							{
								this.keyBuilder.Length = 0;
								this.keyBuilder.Append(this.Fields[i].FieldName);
								this.keyBuilder.Append("main");
								this.SubProtocols[i] = new PacketDecoder.ProtocolDefinition();
								this.SubProtocols[i].Load(this.Fields[i].FieldName, this.keyBuilder.ToString());
							}
							this.Repeats[i] = 1;
						}
					}
				}
			}
			public void Load(int index)
			{
				int num = index << 8;
				PacketDecoder.recordsMemory.Seek(num, SeekOrigin.Begin);
				PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
				this.Name = PacketDecoder.ByteStrings.ReadText(this.nameBuffer, 0, 40);
				if(this.Name.Length > 0)
				{
					PacketDecoder.recordsMemory.Read(this.Trailer, 0, 25);
					for(int i = 0; i < 30; i++)
					{
						this.FieldOffsets[i] = (PacketDecoder.recordsMemory.ReadByte() << 24) + (PacketDecoder.recordsMemory.ReadByte() << 16) + (PacketDecoder.recordsMemory.ReadByte() << 8) + PacketDecoder.recordsMemory.ReadByte();
					}
				}
			}
		}
		public struct ProtocolEntry
		{
			public int Slot;
			public byte[] Block;
			public string Name;
			public byte[] Extra;
			public string Description;
			public int Checksum;
			public PacketDecoder.ProtocolEntry.ProtocolSlot[] Slots;
			public ProtocolDefinition Definition;
			public int Width;
			public int StartPos;
			public byte ByteOrder;
			private Label nameLabel;
			private Label descriptionLabel;
			public ComboBox Selector;
			public bool[] Flags;
			public byte FieldCount;
			public byte[] Signature;
			private NestedLink[] links;

			public struct ProtocolSlot
			{
				public byte Kind;
				public byte[] Label;
				public int Code;
				public void Reset()
				{
					Kind = 0;
					Label[0] = 0;
					Code = 0;
				}
				public ProtocolSlot(int x)
				{
					Kind = 0;
					Label = new byte[14];
					Code = 0;
				}
			}
			public ProtocolEntry(int x)
			{
				Slot = 0;
				Block = new byte[256];
				Name = "";
				Extra = new byte[35];
				Description = "";
				Checksum = 0;
				Slots = new ProtocolSlot[6];
				for(int i = 0; i < 6; i++)
				{
					Slots [i] = new ProtocolSlot(1);
				}
				Definition = new ProtocolDefinition();
				Width = 0;
				StartPos = 0;
				ByteOrder = 0;
				nameLabel = null;
				descriptionLabel = null;
				Selector = null;
				Flags = new bool[6];
				FieldCount = 0;
				Signature = new byte[6];
				links = null;
			}
			public void Open(int index)
			{
				Read(index);
				if(this.Name.Length > 0)
				{
					Definition.ClearState();
					Definition.Load(this.Name, this.Description);
				}
			}
			public bool Open(string name)
			{
				bool result = false;
				bool flag = name.Length == 0;
				bool result2;
				bool flag2;
				if(flag)
				{
					result2 = false;
				}
				else
				{
					flag2 = (name [0] == '?');
					if(flag2)
					{
						result2 = false;
					}
					else
					{
						if(name.Length > 0)
						{
							result = Read(name);
							if(result)
							{
								Definition.ClearState();
								Definition.Load(name, this.Description);
								result2 = true;
							}
							else
							{
								result2 = false;
							}
						}
						else
						{
							result2 = false;
						}
					}
				}
				return result2;
			}		
			public void Reload()
			{
				Definition.Load(Name, this.Description);
			}
			public void SaveBlock()
			{
				if(this.Name.Length != 0)
				{
					for(int i = 0; i < 14; i++)
					{
						if(this.Name.Length > i)
						{
							this.Block [i] = (byte) this.Name[i];
						}
						else
						{
							this.Block [i] = 0;
						}
					}
					this.Extra.CopyTo(this.Block, 14);
					for(int i = 0; i < 20; i++)
					{
						if(this.Description.Length > i)
						{
							Block[49 + i] = (byte) this.Description[i];
						}
						else
						{
							Block[49 + i] = 0;
						}
					}
					Block[69] = this.ByteOrder;
					if(this.Flags [0])
					{
						this.Block[70] = 1;
					}
					else
					{
						this.Block[70] = 0;
					}
					this.Block[71] = this.FieldCount;
					for(int i = 0; i < 6; i++)
					{
						this.Block[72 + i] = this.Signature[i];
					}
					if(this.Flags [4])
					{
						this.Block[84] = 1;
					}
					else
					{
						this.Block[84] = 0;
					}
					if(this.Flags [5])
					{
						this.Block[85] = 1;
					}
					else
					{
						this.Block[85] = 0;
					}
					if(this.Flags [1])
					{
						this.Block[86] = 1;
					}
					else
					{
						this.Block[86] = 0;
					}
					if(this.Flags [2])
					{
						this.Block[87] = 1;
					}
					else
					{
						this.Block[87] = 0;
					}
					if(this.Flags [3])
					{
						this.Block[88] = 1;
					}
					else
					{
						this.Block[88] = 0;
					}
					this.Block[89] = (byte) (this.Checksum >> 8 & 255);
					this.Block[90] = (byte) (this.Checksum & 255);
					for(int i = 0; i < 6; i++)
					{
						if(this.Slots [i].Label[0] != 0)
						{
							this.Slots[i].Label.CopyTo(this.Block, 91 + i * 20);
							this.Block[105 + i * 20] = (byte) (this.Slots[i].Code >> 24 & 255);
							this.Block[106 + i * 20] = (byte) (this.Slots[i].Code >> 16 & 255);
							this.Block[107 + i * 20] = (byte) (this.Slots[i].Code >> 8 & 255);
							this.Block[108 + i * 20] = (byte) (this.Slots[i].Code & 255);
							this.Block[109 + i * 20] = this.Slots[i].Kind;
						}
					}
				}
			}
			public void WriteBlock()
			{
				if(this.Name.Length != 0)
				{
					try
					{
						this.Slot = PacketDecoder.SlotLocator.ComputeSlot(this.Name);
						int num2 = this.Slot << 8;
						PacketDecoder.protocolsMemory.Seek(num2, SeekOrigin.Begin);
						byte[] array = new byte[14];
						bool flag2 = false;
						bool flag3 = false;
						while(!flag2)
						{
							PacketDecoder.protocolsMemory.Read(array, 0, 14);
							PacketDecoder.protocolsMemory.Seek(-14L, SeekOrigin.Current);
							if(array[0] == 0)
							{
								flag2 = true;
							}
							else
							{
								flag3 = true;
								for(int i = 0; i < 14; i++)
								{
									if(array[i] != this.Block[i])
									{
										flag3 = false;
									}
								}
								if(flag3)
								{
									flag2 = true;
								}
								else
								{
									PacketDecoder.protocolsMemory.Seek(256L, SeekOrigin.Current);
								}
							}
						}
						PacketDecoder.protocolsMemory.Write(this.Block, 0, 256);
					}
					catch
					{
					}
				}
			}
			public bool Read(string name)
			{
				string text;
				this.Slot = PacketDecoder.SlotLocator.ComputeSlot(name);
		
				int num3 = this.Slot << 8;
				PacketDecoder.protocolsMemory.Seek(num3, SeekOrigin.Begin);
				bool flag = false;
				bool flag2 = false;
				while(!flag)
				{
					PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
					text = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
					PacketDecoder.protocolsMemory.Seek(-14L, SeekOrigin.Current);
					if(text.Length > 0)
					{
						flag2 = true;
						if(text != name)
						{
							flag2 = false;
						}
						if(flag2)
						{
							flag = true;
						}
						else
						{						
							PacketDecoder.protocolsMemory.Seek(256L, SeekOrigin.Current);
						}
					}
					else
					{
						flag = true;
						return false;
					}
				}
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
				Name = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				PacketDecoder.protocolsMemory.Read(Extra, 0, 35);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 20);
				Description = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				ByteOrder = (byte)PacketDecoder.protocolsMemory.ReadByte();
				byte[] array = new byte[20];
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[0] = true;
				}
				else
				{
					Flags[0] = false;
				}
				FieldCount = (byte)PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					Signature[i] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				}
				PacketDecoder.protocolsMemory.Read(array, 0, 6);
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[4] = true;
				}
				else
				{
					Flags[4] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[5] = true;
				}
				else
				{
					Flags[5] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[1] = true;
				}
				else
				{
					Flags[1] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[2] = true;
				}
				else
				{
					Flags[2] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[3] = true;
				}
				else
				{
					Flags[3] = false;
				}
				Checksum = PacketDecoder.protocolsMemory.ReadByte();
				Checksum = (Checksum << 8) + PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					PacketDecoder.protocolsMemory.Read(Slots[i].Label, 0, 14);
					Slots[i].Code = PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Kind = (byte)PacketDecoder.protocolsMemory.ReadByte();
					PacketDecoder.protocolsMemory.Read(array, 0, 1);
				}	
				return true;
			}

			public bool Read(int index)
			{
				byte[] array = new byte[20];
				PacketDecoder.protocolsMemory.Seek(index << 8, SeekOrigin.Begin);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
				Name = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				if(Name.Length == 0)
				{
					return true;
				}
				PacketDecoder.protocolsMemory.Read(this.Extra, 0, 35);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 20);
				Description = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				ByteOrder = (byte)PacketDecoder.protocolsMemory.ReadByte();
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[0] = true;
				}
				else
				{
					Flags[0] = false;
				}
				FieldCount = (byte)PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					Signature[i] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				}
				PacketDecoder.protocolsMemory.Read(array, 0, 6);
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[4] = true;
				}
				else
				{
					Flags[4] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[5] = true;
				}
				else
				{
					Flags[5] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[1] = true;
				}
				else
				{
					Flags[1] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[2] = true;
				}
				else
				{
					Flags[2] = false;
				}
				array[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(array[0] == 1)
				{
					Flags[3] = true;
				}
				else
				{
					Flags[3] = false;
				}
				Checksum = PacketDecoder.protocolsMemory.ReadByte();
				Checksum = (Checksum << 8) + PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					PacketDecoder.protocolsMemory.Read(Slots[i].Label, 0, 14);
					Slots[i].Code = PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Kind = (byte)PacketDecoder.protocolsMemory.ReadByte();
					PacketDecoder.protocolsMemory.Read(array, 0, 1);
				}
				return true;
			}
		}
		public class CodingTable
		{
			public int Block;
			public int Count;
		
			public void Load()
			{
				System.IO.FileStream fileStream = new System.IO.FileStream(Application.StartupPath + "\\codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
				System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);
				this.Offset = this.Block * 1024;
				fileStream.Seek(this.Offset, SeekOrigin.Begin);
				this.Count = 0;
				try
				{
					for(int i = 0; i < 32; i++)
					{
						this.Codings[i] = binaryReader.ReadString();
					
						if(this.Codings[i].Length > 0)
						{
							this.Count++;
						}
					}
				}
				finally
				{
					fileStream.Close();
				}
			}
			public void Load(System.IO.BinaryReader reader, int block)
			{
				this.Offset = block * 1024;
				reader.BaseStream.Seek(this.Offset, SeekOrigin.Begin);

				for(int i = 0; i < 32; i++)
				{
					this.Codings[i] = reader.ReadString();
				}
			}

			public int Offset = 0;
			public byte[] Buffer = new byte[1024];
			public string[] Codings = new string[32];
		}
		public class SlotLocator
		{
			public static int ComputeSlot(string name)
			{
				int slot = (name[0] - 65) * 80 + (name[1] - 48) * 40 + (name[2] - 48) * 20;
				if(name.Length > 3)
				{
					slot += name[3] - 49;
					if(name.Length > 4)
					{
						slot += name[4] - 49;
					}
				}
				if(slot <= 0)
				{
					slot = 1;
				}
				if(slot > 4000)
				{
					slot -= 4000;
				}
				return slot;
			}
		}
		public class ByteStrings
		{
			public static bool BytesEqual(ref byte[] first, ref byte[] second)
			{
				int num = first.Length;
				bool result;
				if(num != second.Length)
				{
					result = false;
				}
				else
				{
					for(int i = 0; i < num; i++)
					{
						if(first[i] != second[i])
						{
							result = false;
							return result;
						}
					}
					result = true;
				}
				return result;
			}
			//Compare the first x and y (till length of each string (or length of first 
			//if length differ)) characters/bytes
			public static bool PrefixMatches(string x, string y)
			{
				int num = x.Length;
				int num2 = y.Length;
				bool result;
				if(num2 == 0)
				{
					result = false;
				}
				else
				{					
					if(num2 < num)
					{
						num = num2;
					}
					for(int i = 0; i < num; i++)
					{
						if(x[i] != y[i])
						{
							result = false;
							return result;
						}
					}
					result = true;
				}
				return result;
			}

			public static bool BytesEqual(ref byte[] first, ref byte[,] second, int row)
			{
				int length = first.Length;
				for(int i = 0; i < length; i++)
				{
					if(first[i] != second[row, i])
					{
						return false;
					}
				}
				return true;
			}

			public static void ToBytes(ref byte[] bytes, string text)
			{
				int num = bytes.Length;
				int num2 = 0;
				while(num2 < text.Length)
				{
					bytes[num2] = (byte)text[num2];
					num2++;
				}
				
				if(text.Length < num)
				{
					for(int i = num2; i < num; i++)
					{
						bytes[i] = 0;
					}
				}
			}

			public static byte[] JoinBytes(ref byte[] first, ref byte[] second)
			{
				byte[] array = new byte[40];
				int num2 = 0;

				while (num2 < first.Length)
				{
					if (first[num2] == 0)
					{
						break;
					}
					array[num2] = first[num2];
					num2++;
				}
				int num3 = 0;
				while (num3 < second.Length)
				{
					if (second[num3] == 0)
					{
						break;
					}
					if (num3 > 39)
					{
						return array;
					}
					array[num2 + num3] = second[num3];
					num3++;
				}
				return array;
			}
			public static byte[] ToBytes(string text, int length)
			{
				byte[] array = new byte[length];
				int num3 = 0;
				while(num3 < text.Length && num3 < length)
				{
					array[num3] = (byte)text[num3];
					num3++;
				}
				if(text.Length < length)
				{
					for(int i = num3; i < length; i++)
					{
						array[i] = 0;
					}
				}
				return array;
			}
			public static string ReadText(byte[] bytes)
			{
				builder.Length = 0;
				for(int i = 0; i < bytes.Length; i++)
				{
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}

			public static string ReadText(byte[] bytes, ref int position, byte wide)
			{
				builder.Length = 0;
				int num2 = 0;
				int num3;
				if (wide == 1)
				{
					num3 = 2;
				}
				else
				{
					num3 = 1;
				}
				for (int i = position; i < bytes.Length; i += num3)
				{
					if (bytes[i] == 0)
					{
						position = i + num3;
						return builder.ToString();
					}
					num2 += num3;
					if (wide == 1)
					{
						char value = (char) (bytes[i] + (bytes[i + 1] << 8));
						builder.Append(value);
					}
					else
					{
						builder.Append((char)bytes[i]);
					}
				}
				position += num2 + 1;
				return builder.ToString();
			}
			public static string ReadQuoted(byte[] bytes, ref int position)
			{
				builder.Length = 0;
				int num2 = 0;
				builder.Append((char)bytes[position]);
				position++;
				for(int i = position; i < bytes.Length; i++)
				{
					if(bytes[i] == 34)
					{
						builder.Append((char)bytes[i]);
						position = i + 1;
						return builder.ToString();
					}
					num2++;
					builder.Append((char)bytes[i]);
				}
				position += num2 + 1;
				return builder.ToString();
			}

			public static string ReadText(byte[] bytes, ref int position, byte wide, byte terminator)
			{
				builder.Length = 0;
				int num2 = 0;
				int num3;
				if(wide == 1)
				{
					num3 = 2;
				}
				else
				{
					num3 = 1;
				}
				for(int i = position; i < bytes.Length; i += num3)
				{
					if(bytes[i] == terminator)
					{
						position = i + num3;
						return builder.ToString();
					}
					num2 += num3;
					if(wide == 1)
					{
						char value = (char)(bytes[i] + (bytes[i + 1] << 8));
						builder.Append(value);
					}
					else
					{
						builder.Append((char)bytes[i]);
					}
				}
				position += num2 + 1;
				return builder.ToString();
			}
			public static string ReadText(byte[] bytes, ref int position, byte wide, byte first, byte second)
			{
				builder.Length = 0;
				int num = 0;
				for(int i = position; i < bytes.Length; i++)
				{
					if(bytes[i] == first && bytes[i + 1] == second)
					{
						position = i + 2;
						return builder.ToString();
					}
					num++;
					builder.Append((char)bytes[i]);
				}
				position += num + 1;
				return builder.ToString();
			}
			public static string ReadText(byte[] bytes, int start, int length, int width)
			{
				builder.Length = 0;
				for(int i = start; i < start + length; i++)
				{
					if(i > width)
					{
						return builder.ToString();
					}
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}
			public static string ReadText(byte[] bytes, int start, int length)
			{
				builder.Length = 0;
				for(int i = start; i < start + length; i++)
				{
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}

			public static void ReadText(byte[] bytes, ref string text)
			{
				builder.Length = 0;
				int num = bytes.Length;
				if(text.Length < num)
				{
					num = text.Length;
				}
				for(int i = 0; i < num; i++)
				{
					if(bytes[i] != 0)
					{
						builder.Append((char)bytes[i]);
					}
				}
				text = builder.ToString();
			}

			public static void ToBytes(ref byte[] bytes, int start, int length, string text)
			{
				int i;
				for(i = 0; i < text.Length && i < length; i++)
				{
					bytes[start + i] = (byte)text[i];
				}
				
				if(text.Length < length)
				{
					for(int j = i; j < length; j++)
					{
						bytes[start + j] = 0;
					}
				}
			}
			public static void ReadText(byte[] bytes, ref int position, int length, ref StringBuilder text)
			{
				text.Length = 0;
				for(int i = 0; i < length; i++)
				{
					if(bytes[position] != 0)
					{
						text.Append((char)bytes[position]);
					}
					position++;
				}
			}
			
			public static void ReadText(byte[] bytes, int start, int length, ref string text)
			{
				builder.Length = 0;
				for(int i = 0; i < length; i++)
				{
					if(bytes[start + i] != 0)
					{
						builder.Append((char)bytes[start + i]);
					}
				}
				text = builder.ToString();
			}

			public static void ReadUInt(byte[] bytes, int start, int length, ref int value)
			{
				value = 0;
				for(int i = 0; i < length; i++)
				{
					value = (value << 8) + bytes[start + i];
				}
			}

			public static void ReadUShort(byte[] bytes, int start, int length, ref ushort value)
			{
				value = 0;
				for(int i = 0; i < length; i++)
				{
					value = (ushort)((value << 8) + bytes[start + i]);
				}
			}
			private static StringBuilder builder = new StringBuilder();
		}
		public struct CacheEntry
		{
			public string[] Values;
			public int Total;
			public int Hits;
			public ProtocolRule Rule;
			public int LastField;
			public IntSequence Children;
		}
		public struct FieldSnapshot
		{
			public ushort Value;
			public string Name;
			public byte Separator;
			public string ValueText;
			public string HexText;
		}
		public struct PacketHeader
		{
			public int Magic;
			public int Major;
			public int Minor;
			public int Reserved;
			public int HeaderFlags;
			public int LinkType;
		}
		public struct DecodedRecord
		{
			public string Protocol;
			public string Owner;
			public bool IsHeader;
			public int Index;
			public string FieldName;
			public FieldDefinition Definition;
			public int ValueStart;
			public int ValueEnd;
			public string[] Values;
			public int FirstValue;
			public int ValueCount;
			public byte Kind;
			public bool Matched;
		}
		public struct FieldMatch
		{
			public FieldValue Field;
			public bool IsMatch;
		}
		public struct NestedLink
		{
			public string Key;
			public ProtocolDefinition Target;
			public int LinkIndex;
		}
		public struct RecordInfo
		{
			public uint Seconds;
			public uint Fraction;
			public uint Length;
			public uint Reserved;
		}
	}
}
