namespace PacketSelect
{

   public partial class PacketSelectPanel
   {
      private DBS.TreeRecord selectedNode;              // selected protocol node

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
         ProtocolRowValues row;
         string rowname;
         string columnname;
         columnCount = 0;
         for(int i = 0;i<=selectedNode.Details.LastIndex;i++)
         {
            protocols.LoadRecordIndex(selectedNode.Details.ReadAt(i));
            if(destinationRows)
            {
               rowname = protocols.Record.Fields[selectedNode.Level].HexText.ToString();
            }
            else
            {
               rowname = protocols.Record.Fields[selectedNode.Level].ValueText.ToString();
            }
            if(!protocolColumns)
            {
               columnname = protocols.Record.Fields[selectedNode.Level].HexText.ToString();
            }
            else if(selectedNode.Level+1 < protocols.ActiveFields)
            {
               columnname = protocols.Record.Fields[selectedNode.Level+1].Name;
            }
            else
            {
               columnname = "";
            }
            if(!rowTable.Contains(rowname))
            {
               row = new ProtocolRowValues(columnNames.Length);
               row.rowname = rowname;
               rowTable.Add(rowname,row);
            }
            row = (ProtocolRowValues) rowTable[rowname];
            int column = GetColumnIndex(columnname);
            if(column >= row.rowdata.Length)
            {
               System.Array.Resize(ref row.rowdata, columnNames.Length);
               rowTable[rowname] = row;
            }
            if(displayData.SelectedIndex == 1)
            {
               row.rowdata[column] += (int) protocols.Record.Info.Length;
            }
            else
            {
               row.rowdata[column]++;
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
