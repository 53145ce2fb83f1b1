-- Schema of the exams database, with the students and professors that the pickers offer.
create table alumnos (
    clave_unica integer primary key,
    apellido_paterno varchar(40) not null,
    apellido_materno varchar(40) not null,
    nombre varchar(60) not null,
    clave_carrera varchar(10) not null
);

create table profesores (
    rpe integer primary key,
    apellido_paterno varchar(40) not null,
    apellido_materno varchar(40) not null,
    nombre varchar(60) not null
);

create table alumnos_titulados (
    clave_unica integer references alumnos,
    clave_carrera varchar(10),
    numero_oportunidad smallint,
    tipo_examen char(1) not null,
    numero_recibo varchar(20),
    fecha_entrego_recibo date,
    fecha_examen date,
    tipo_titulacion varchar(60),
    primary key (clave_unica, clave_carrera, numero_oportunidad)
);

create table sinodales_alumnos_titulados (
    id serial,
    clave_unica integer,
    clave_carrera varchar(10),
    numero_oportunidad smallint,
    rpe_profesor integer references profesores,
    numero_orden_pago integer,
    primary key (clave_unica, clave_carrera, numero_oportunidad, rpe_profesor),
    foreign key (clave_unica, clave_carrera, numero_oportunidad) references alumnos_titulados
);

insert into alumnos values
    (145001, 'García', 'López', 'Ana María', 'ICO'),
    (145002, 'Hernández', 'Ruiz', 'Carlos', 'IME'),
    (145003, 'Martínez', 'Soto', 'Lucía', 'ICO'),
    (98001, 'Pérez', 'Luna', 'Jorge', 'MCC');

insert into profesores values
    (1201, 'Torres', 'Medina', 'Rosa'),
    (1202, 'Ramírez', 'Castillo', 'Luis'),
    (1203, 'Flores', 'Vega', 'Elena'),
    (1204, 'Sánchez', 'Ortiz', 'Miguel');
