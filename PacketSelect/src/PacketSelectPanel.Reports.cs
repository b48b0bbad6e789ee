namespace PacketSelect
{

   public partial class PacketSelectPanel
   {
      private DBS.TreeRecord q;                         // selected protocol node

      // rows: source, columns: destination of the selected protocol
      private void SourceDestinationReport()
      {
         FillReport(false, false);
      }

      // rows: source of the selected protocol, columns: the protocol it carries
      private void SubProtocolSourceReport()
      {
         FillReport(false, true);
      }

      // rows: destination of the selected protocol, columns: the protocol it carries
      private void SubProtocolDestinationReport()
      {
         FillReport(true, true);
      }

      private void FillReport (bool destinationRows, bool protocolColumns)
      {
         ProtocolRowValues trow;
         string rowname;
         string columnname;
         columnCount = 0;
         for(int i = 0;i<=q.Details.LastIndex;i++)
         {
            protocols.LoadRecordIndex(q.Details.ReadAt(i));
            if(destinationRows)
            {
               rowname = protocols.Record.Fields[q.Level].HexText.ToString();
            }
            else
            {
               rowname = protocols.Record.Fields[q.Level].ValueText.ToString();
            }
            if(!protocolColumns)
            {
               columnname = protocols.Record.Fields[q.Level].HexText.ToString();
            }
            else if(q.Level+1 < protocols.ActiveFields)
            {
               columnname = protocols.Record.Fields[q.Level+1].Name;
            }
            else
            {
               columnname = "";
            }
            if(!rowTable.Contains(rowname))
            {
               trow = new ProtocolRowValues(columnNames.Length);
               trow.rowname = rowname;
               rowTable.Add(rowname,trow);
            }
            trow = (ProtocolRowValues) rowTable[rowname];
            int column = GetColumnIndex(columnname);
            if(column >= trow.rowdata.Length)
            {
               System.Array.Resize(ref trow.rowdata, columnNames.Length);
               rowTable[rowname] = trow;
            }
            if(displayData.SelectedIndex == 1)
            {
               trow.rowdata[column] += (int) protocols.Record.Info.Length;
            }
            else
            {
               trow.rowdata[column]++;
            }
         }
         if(destinationRows)
         {
            firstColumn.ColumnName = "Destination";
         }
         else
         {
            firstColumn.ColumnName = "Source";
         }
         protocolsTable.Columns.Add(firstColumn);
         FillTable();
      }
   }

}
