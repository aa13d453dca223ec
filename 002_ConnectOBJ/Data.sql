-- Data.mdb's tables; base is the template the service copies into Machine0..Machine3
CREATE TABLE [base] ([date] TEXT, [InputVoltage] REAL, [OutputVoltage] REAL, [Load] REAL, [Frequency] REAL, [BatteryCapacious] REAL, [Temperature] REAL);
CREATE TABLE [AllEvent] ([Date] TEXT, [MachineName] TEXT, [EventIndex] REAL);
CREATE TABLE [Schedule] ([Number] INTEGER PRIMARY KEY AUTOINCREMENT, [Machine] TEXT, [Repeat] TEXT, [Event] TEXT, [Date] TEXT, [Week] TEXT, [Time] TEXT, [Note] TEXT, [EventCode] TEXT);
